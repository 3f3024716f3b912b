namespace Rendanix.Model;

/// <summary>
/// 基础状态
/// </summary>
public enum BaseStatus
{
    /// <summary>
    /// 启用
    /// </summary>
    Enabled = 0,

    /// <summary>
    /// 正常(同启用)
    /// </summary>
    Normal = 0,

    /// <summary>
    /// 禁用
    /// </summary>
    Disable = 1
}
