using Rendanix.Dictionary.Request;
using Rendanix.Model.Request;

namespace Rendanix.Dictionary.Service;

/// <summary>
/// 系统字典值服务接口
/// </summary>
public interface IDictionaryItemService
{
    /// <summary>
    /// 设置系统字典值
    /// </summary>
    Task<bool> SetAsync(SetDictionaryItemRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 设置系统字典值启/禁用状态
    /// </summary>
    Task<bool> SetStatusAsync(SetStatusDictionaryItemRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 同步系统字典值
    /// </summary>
    Task<bool> SyncAsync(SyncRequest<SetDictionaryItemRequest> request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 删除系统字典值
    /// </summary>
    Task<bool> DeleteAsync(KeyDictionaryItemRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 根据字典类型Id删除字典值
    /// </summary>
    Task<bool> DeleteAsync(long categoryId, CancellationToken cancellationToken = default);
}
