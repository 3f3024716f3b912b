namespace Rendanix.Dictionary.Service;

/// <summary>
/// 枚举服务接口
/// </summary>
public interface IEnumService
{
    /// <summary>
    /// 将枚举转字典
    /// </summary>
    Task ToDictionaryAsync(CancellationToken cancellationToken = default);
}
