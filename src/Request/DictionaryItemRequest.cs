using Rendanix.Model;
using Rendanix.Model.Request;

namespace Rendanix.Dictionary.Request;

/// <summary>
/// 系统字典值分页请求
/// </summary>
public class PageDictionaryItemRequest : PageRequest
{
    /// <summary>
    /// 字典类别 Id
    /// </summary>
    public long CategoryId { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 编码
    /// </summary>
    public string Code { get; set; }

    /// <summary>
    /// 值
    /// </summary>
    public string Value { get; set; }
}

/// <summary>
/// 系统字典值列表请求
/// </summary>
public class ListDictionaryItemRequest
{
    /// <summary>
    /// 字典类别 Id
    /// </summary>
    public long CategoryId { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 编码
    /// </summary>
    public string Code { get; set; }

    /// <summary>
    /// 值
    /// </summary>
    public string Value { get; set; }
}

/// <summary>
/// 系统字典值主键请求
/// </summary>
public class KeyDictionaryItemRequest
{
    /// <summary>
    /// 主键Id
    /// </summary>
    public long Id { get; set; }
}

/// <summary>
/// 设置系统字典值请求(Id 为 0 或不存在时新增)
/// </summary>
public class SetDictionaryItemRequest
{
    /// <summary>
    /// 主键Id
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// 字典类别 Id
    /// </summary>
    public long CategoryId { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 值
    /// </summary>
    public string Value { get; set; }

    /// <summary>
    /// 编码
    /// </summary>
    public string Code { get; set; }

    /// <summary>
    /// 显示样式-标签颜色
    /// </summary>
    public string TagType { get; set; }

    /// <summary>
    /// 显示样式-Style
    /// </summary>
    public string StyleSetting { get; set; }

    /// <summary>
    /// 显示样式-Class
    /// </summary>
    public string ClassSetting { get; set; }

    /// <summary>
    /// 排序
    /// </summary>
    public int OrderNo { get; set; }

    /// <summary>
    /// 备注
    /// </summary>
    public string Remark { get; set; }

    /// <summary>
    /// 拓展数据
    /// </summary>
    public string ExtData { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    public BaseStatus Status { get; set; }
}

/// <summary>
/// 设置系统字典值启/禁用状态请求
/// </summary>
public class SetStatusDictionaryItemRequest
{
    /// <summary>
    /// 主键Id
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    public BaseStatus Status { get; set; }
}

/// <summary>
/// 根据字典类别编码获取字典值列表请求
/// </summary>
public class GetListByCategoryRequest
{
    /// <summary>
    /// 字典类别编码
    /// </summary>
    public string Code { get; set; }

    /// <summary>
    /// 状态(有值时只取启用的类别与字典值)
    /// </summary>
    public BaseStatus? Status { get; set; }
}
