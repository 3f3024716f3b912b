// 替身: 代替 SqlSugar(SqlSugarCore，NuGet 未提供)。内存中的表: 存取的都是副本，读取时应用表过滤器。
using System.Collections;
using System.Linq.Expressions;
using System.Reflection;

namespace SqlSugar;

/// <summary>
/// 内存数据库客户端(一个程序一个)
/// </summary>
public class SqlSugarClient
{
    private static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

    private readonly Dictionary<string, List<object>> _tables = new();
    private readonly List<(Type Type, Func<object, bool> Filter)> _filters = new();

    /// <summary>
    /// 添加表过滤器: 之后的每次读取(含连接表与 Includes)只读满足条件的 T 行
    /// </summary>
    public void AddTableFilter<T>(Expression<Func<T, bool>> filter)
    {
        var compiled = filter.Compile();
        _filters.Add((typeof(T), row => compiled((T)row)));
    }

    public ISugarQueryable<T> Queryable<T>() where T : class, new() => new SugarQueryable<T>(this, Rows(typeof(T)).Cast<T>());

    public int Insert<T>(T entity) where T : class, new()
    {
        lock (_tables)
        {
            // No key uniqueness is checked, so two inserts with the same primary key both stay
            // stored, where a database primary key would refuse the second.
            Table(typeof(T)).Add(Copy(entity));
        }
        return 1;
    }

    public IUpdateable<T> Updateable<T>(T entity) where T : class, new() => new Updateable<T>(this, entity);

    public IUpdateable<T> Updateable<T>() where T : class, new() => new Updateable<T>(this, null);

    internal static PropertyInfo PrimaryKey(Type type)
        => type.GetProperties().First(p => p.GetCustomAttribute<SugarColumn>()?.IsPrimaryKey == true);

    /// <summary>
    /// 与 SQL 一致: 涉及 NULL 的条件不成立
    /// </summary>
    internal static bool Safe(Func<bool> predicate)
    {
        try
        {
            return predicate();
        }
        catch (NullReferenceException)
        {
            return false;
        }
    }

    internal List<object> Rows(Type type)
    {
        lock (_tables)
        {
            // Copies are shallow member-wise clones, so reference-typed members such as lists are
            // shared between a returned row and the stored one, unlike rows read from a database.
            return Table(type).Where(row => _filters.All(f => !f.Type.IsInstanceOfType(row) || f.Filter(row))).Select(Copy).ToList();
        }
    }

    internal int Update<T>(Func<T, bool> where, Action<T> write)
    {
        lock (_tables)
        {
            var rows = Table(typeof(T)).OfType<T>().Where(row => where == null || Safe(() => where(row))).ToList();
            rows.ForEach(write);
            return rows.Count;
        }
    }

    /// <summary>
    /// 填充一对多导航属性: 下级表(只读一次)中 Navigate.Name 字段等于本行主键的行
    /// </summary>
    internal void Include(Type type, IEnumerable<object> rows, string name)
    {
        var navigation = type.GetProperty(name);
        var itemType = navigation.PropertyType.GetGenericArguments()[0];
        var field = itemType.GetProperty(navigation.GetCustomAttribute<Navigate>().Name);
        var key = PrimaryKey(type);
        var children = Rows(itemType);
        foreach (var row in rows)
        {
            var items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
            foreach (var item in children.Where(item => Equals(field.GetValue(item), key.GetValue(row))))
            {
                items.Add(item);
            }
            navigation.SetValue(row, items);
        }
    }

    private static object Copy(object row) => CloneMethod.Invoke(row, null);

    private List<object> Table(Type type)
    {
        var name = type.GetCustomAttribute<SugarTable>()?.TableName ?? type.Name;
        if (!_tables.TryGetValue(name, out var rows))
        {
            _tables[name] = rows = new List<object>();
        }
        return rows;
    }
}
