namespace Rendanix.DataAccess;

/// <summary>
/// 实体种子数据
/// </summary>
/// <typeparam name="T">实体类型</typeparam>
public interface IEntitySeedData<T>
{
    /// <summary>
    /// 种子数据
    /// </summary>
    IEnumerable<T> HasData();
}
