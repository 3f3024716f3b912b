namespace Rendanix.DataAccess.Abstractions;

/// <summary>
/// 数据实体: 数据访问读取的成员
/// </summary>
public interface IDataEntity
{
    /// <summary>
    /// 主键Id
    /// </summary>
    long Id { get; set; }

    /// <summary>
    /// 是否已删除
    /// </summary>
    bool IsDeleted { get; set; }

    /// <summary>
    /// 修改时间
    /// </summary>
    DateTime? ModifyTime { get; set; }
}
