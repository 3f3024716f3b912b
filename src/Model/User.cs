namespace Rendanix.Model;

/// <summary>
/// 用户(创建者、修改者)
/// </summary>
public class User
{
}
