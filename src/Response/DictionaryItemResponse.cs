using Rendanix.Model;

namespace Rendanix.Dictionary.Response;

/// <summary>
/// 系统字典值
/// </summary>
public class DictionaryItemResponse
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

    /// <summary>
    /// 创建时间
    /// </summary>
    public DateTime? CreateTime { get; set; }

    /// <summary>
    /// 修改时间
    /// </summary>
    public DateTime? ModifyTime { get; set; }
}
