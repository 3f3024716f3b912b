namespace Rendanix.Model;

/// <summary>
/// 系统表特性
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SysTableAttribute : Attribute
{
}
