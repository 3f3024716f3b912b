namespace Rendanix.Dictionary.Service;

/// <summary>
/// 系统字典类别服务接口
/// </summary>
public interface IDictionaryCategoryService
{
}
