namespace Rendanix.Model.Dictionaries;

/// <summary>
/// 系统字典类别
/// </summary>
/// <typeparam name="TItem">字典值类型</typeparam>
/// <typeparam name="TUser">用户类型</typeparam>
public abstract class DictionaryCategory<TItem, TUser>
{
    /// <summary>
    /// 主键Id
    /// </summary>
    public virtual long Id { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public virtual string Name { get; set; }

    /// <summary>
    /// 编码
    /// </summary>
    public virtual string Code { get; set; }

    /// <summary>
    /// 排序
    /// </summary>
    public virtual int OrderNo { get; set; }

    /// <summary>
    /// 备注
    /// </summary>
    public virtual string Remark { get; set; }

    /// <summary>
    /// 创建者姓名
    /// </summary>
    public virtual string CreateUserName { get; set; }

    /// <summary>
    /// 创建者Id
    /// </summary>
    public virtual long CreateBy { get; set; }

    /// <summary>
    /// 创建者
    /// </summary>
    public virtual TUser CreateUser { get; set; }

    /// <summary>
    /// 修改者姓名
    /// </summary>
    public virtual string ModifyUserName { get; set; }

    /// <summary>
    /// 修改者Id
    /// </summary>
    public virtual long ModifyBy { get; set; }

    /// <summary>
    /// 修改者
    /// </summary>
    public virtual TUser ModifyUser { get; set; }

    /// <summary>
    /// 是否已删除
    /// </summary>
    public virtual bool IsDeleted { get; set; }

    /// <summary>
    /// 字典值集合
    /// </summary>
    public virtual IEnumerable<TItem> Children { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    public virtual BaseStatus Status { get; set; }

    /// <summary>
    /// 创建时间
    /// </summary>
    public virtual DateTime? CreateTime { get; set; }

    /// <summary>
    /// 修改时间
    /// </summary>
    public virtual DateTime? ModifyTime { get; set; }
}
