namespace Rendanix.Model.Request;

/// <summary>
/// 同步请求
/// </summary>
/// <typeparam name="T">同步数据类型</typeparam>
public class SyncRequest<T>
{
    /// <summary>
    /// 表名
    /// </summary>
    public string TableName { get; set; }

    /// <summary>
    /// 同步记录 Id
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// 业务数据 Id(本系统中的主键，0 为新增)
    /// </summary>
    public long BusinessId { get; set; }

    /// <summary>
    /// 是否删除
    /// </summary>
    public bool IsDeleted { get; set; }

    /// <summary>
    /// 同步数据
    /// </summary>
    public T Data { get; set; }

    /// <summary>
    /// 同步结果的消息主题(为空时不发布)
    /// </summary>
    public string ResultEventId { get; set; }
}
