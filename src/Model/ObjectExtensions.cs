namespace Rendanix.Model;

/// <summary>
/// 对象扩展方法
/// </summary>
public static class ObjectExtensions
{
    /// <summary>
    /// 是否有值(不为 null)
    /// </summary>
    public static bool HasVal(this object obj) => obj != null;
}
