using System.ComponentModel;

namespace Rendanix.Dictionary;

/// <summary>
/// 错误码(Description 为错误信息)
/// </summary>
public enum ErrorCode
{
    /// <summary>
    /// 参数错误
    /// </summary>
    [Description("参数错误")]
    paramsError,

    /// <summary>
    /// 数据不存在
    /// </summary>
    [Description("数据不存在")]
    dataNil,

    /// <summary>
    /// 已存在同名或同编码的字典值
    /// </summary>
    [Description("已存在同名或同编码的字典值")]
    sameNameOrCodeExists,

    /// <summary>
    /// 状态值无效
    /// </summary>
    [Description("状态值无效")]
    invalidStatus,

    /// <summary>
    /// 参数无效
    /// </summary>
    [Description("参数无效")]
    PARAM_INVALID,

    /// <summary>
    /// 记录不存在
    /// </summary>
    [Description("记录不存在")]
    ENTITY_NOT_FOUND,

    /// <summary>
    /// 请求参数不能为空
    /// </summary>
    [Description("请求参数不能为空")]
    C0001,

    /// <summary>
    /// 已存在同名或同编码的字典类别
    /// </summary>
    [Description("已存在同名或同编码的字典类别")]
    DICTIONARY_009
}
