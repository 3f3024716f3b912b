using DotNetCore.CAP;
using Microsoft.Extensions.DependencyInjection;

namespace Rendanix.Service;

/// <summary>
/// CAP 订阅服务基类: 每条消息在新的作用域中交给 TService 处理
/// </summary>
/// <typeparam name="TService">处理消息的服务</typeparam>
public abstract class BaseCapSubscribe<TService> : ICapSubscribe
{
    private readonly IServiceScopeFactory _scopeFactory;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="scopeFactory"></param>
    protected BaseCapSubscribe(IServiceScopeFactory scopeFactory)
    {
        _scopeFactory = scopeFactory;
    }

    /// <summary>
    /// 在新的作用域中解析服务并执行
    /// </summary>
    /// <param name="action"></param>
    /// <returns></returns>
    protected async Task ExecuteAsync(Func<TService, Task> action)
    {
        using var scope = _scopeFactory.CreateScope();
        await action(scope.ServiceProvider.GetRequiredService<TService>());
    }
}
