// 替身: 代替 Furion(NuGet 未提供)。友好异常: Oops.Oh 抛出带错误码的异常，过滤器将其转为 HTTP 400。
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System.ComponentModel;
using System.Reflection;

namespace Furion.FriendlyException;

/// <summary>
/// 带错误码的友好异常
/// </summary>
public class AppFriendlyException : Exception
{
    public AppFriendlyException(string message, object errorCode) : base(message)
    {
        ErrorCode = errorCode;
    }

    /// <summary>
    /// 错误码
    /// </summary>
    public object ErrorCode { get; }
}

/// <summary>
/// 抛出友好异常
/// </summary>
public static class Oops
{
    /// <summary>
    /// 创建错误码对应的异常，信息取错误码枚举成员的 Description
    /// </summary>
    public static AppFriendlyException Oh(object errorCode)
    {
        var field = errorCode.GetType().GetField(errorCode.ToString() ?? string.Empty);
        return new AppFriendlyException(field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? errorCode.ToString(), errorCode);
    }
}

/// <summary>
/// 将友好异常转为 HTTP 400，正文为错误码与信息
/// </summary>
public class FriendlyExceptionFilter : IExceptionFilter
{
    public void OnException(ExceptionContext context)
    {
        if (context.Exception is AppFriendlyException exception)
        {
            context.Result = new BadRequestObjectResult(new { code = exception.ErrorCode.ToString(), message = exception.Message });
            context.ExceptionHandled = true;
        }
    }
}
