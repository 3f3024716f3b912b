namespace Rendanix.Dictionary.Service;

/// <summary>
/// 系统字典值订阅服务接口
/// </summary>
public interface IDictionaryItemSubscriberService
{
}

/// <summary>
/// 枚举订阅服务接口
/// </summary>
public interface IEnumSubscriberService
{
}
