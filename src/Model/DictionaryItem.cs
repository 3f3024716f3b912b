namespace Rendanix.Model.Dictionaries;

/// <summary>
/// 系统字典值(表 DictionaryItem 的列)
/// </summary>
public class DictionaryItem
{
    /// <summary>
    /// 主键Id
    /// </summary>
    public virtual long Id { get; set; }

    /// <summary>
    /// 字典类别 Id
    /// </summary>
    public virtual long CategoryId { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public virtual string Name { get; set; }

    /// <summary>
    /// 值
    /// </summary>
    public virtual string Value { get; set; }

    /// <summary>
    /// 编码
    /// </summary>
    public virtual string Code { get; set; }

    /// <summary>
    /// 显示样式-标签颜色
    /// </summary>
    public virtual string TagType { get; set; }

    /// <summary>
    /// 显示样式-Style
    /// </summary>
    public virtual string StyleSetting { get; set; }

    /// <summary>
    /// 显示样式-Class
    /// </summary>
    public virtual string ClassSetting { get; set; }

    /// <summary>
    /// 排序
    /// </summary>
    public virtual int OrderNo { get; set; }

    /// <summary>
    /// 备注
    /// </summary>
    public virtual string Remark { get; set; }

    /// <summary>
    /// 拓展数据
    /// </summary>
    public virtual string ExtData { get; set; }

    /// <summary>
    /// 创建者姓名
    /// </summary>
    public virtual string CreateUserName { get; set; }

    /// <summary>
    /// 创建者Id
    /// </summary>
    public virtual long CreateBy { get; set; }

    /// <summary>
    /// 修改者姓名
    /// </summary>
    public virtual string ModifyUserName { get; set; }

    /// <summary>
    /// 修改者Id
    /// </summary>
    public virtual long ModifyBy { get; set; }

    /// <summary>
    /// 是否已删除
    /// </summary>
    public virtual bool IsDeleted { get; set; }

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

/// <summary>
/// 系统字典值(含导航属性)
/// </summary>
/// <typeparam name="TCategory">字典类别类型</typeparam>
/// <typeparam name="TUser">用户类型</typeparam>
public abstract class DictionaryItem<TCategory, TUser> : DictionaryItem
{
    /// <summary>
    /// 创建者
    /// </summary>
    public virtual TUser CreateUser { get; set; }

    /// <summary>
    /// 修改者
    /// </summary>
    public virtual TUser ModifyUser { get; set; }

    /// <summary>
    /// 字典类别
    /// </summary>
    public virtual TCategory Category { get; set; }
}
