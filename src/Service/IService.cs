namespace Rendanix.Service;

/// <summary>
/// 服务类标记接口
/// </summary>
public interface IService
{
}
