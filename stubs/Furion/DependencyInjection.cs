// 替身: 代替 Furion(NuGet 未提供)。依赖注入标记接口；Program.cs 自行注册服务。
namespace Furion.DependencyInjection;

/// <summary>
/// 瞬时服务标记
/// </summary>
public interface ITransient
{
}

/// <summary>
/// 私有依赖标记
/// </summary>
public interface IPrivateDependency
{
}
