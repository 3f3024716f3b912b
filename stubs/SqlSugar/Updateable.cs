// 替身: 代替 SqlSugar(SqlSugarCore，NuGet 未提供)。内存更新，仅含本程序调用的成员。
using System.Linq.Expressions;
using System.Reflection;

namespace SqlSugar;

/// <summary>
/// 更新: 来自实体时更新主键相同的行，否则更新 Where 选中的行；导航属性与 IsOnlyIgnoreUpdate 列不写
/// </summary>
public interface IUpdateable<T>
{
    /// <summary>
    /// 修改要写入的值
    /// </summary>
    IUpdateable<T> ReSetValue(Action<T> setValue);

    /// <summary>
    /// ignoreAllNullColumns 为 true 时值为 null 的列保留原值
    /// </summary>
    IUpdateable<T> IgnoreColumns(bool ignoreAllNullColumns, bool isOffIdentity = false, bool ignoreAllDefaultValue = false);

    /// <summary>
    /// 只更新匿名对象中的列
    /// </summary>
    IUpdateable<T> UpdateColumns(Expression<Func<T, object>> columns);

    /// <summary>
    /// 差异日志事件(无订阅者，不做任何事)
    /// </summary>
    IUpdateable<T> EnableDiffLogEvent(object businessData = null);

    IUpdateable<T> Where(Expression<Func<T, bool>> expression);

    /// <summary>
    /// 执行更新，返回写入的行数
    /// </summary>
    Task<int> ExecuteCommandAsync(CancellationToken cancellationToken = default);
}

internal class Updateable<T> : IUpdateable<T> where T : class, new()
{
    private readonly SqlSugarClient _client;
    private readonly T _values;
    private Func<T, bool> _where;
    private bool _ignoreNullColumns;
    private string[] _columns;

    public Updateable(SqlSugarClient client, T entity)
    {
        _client = client;
        _values = entity ?? new T();
        if (entity != null)
        {
            var key = SqlSugarClient.PrimaryKey(typeof(T));
            var id = key.GetValue(entity);
            _where = row => Equals(key.GetValue(row), id);
        }
    }

    public IUpdateable<T> ReSetValue(Action<T> setValue)
    {
        setValue(_values);
        return this;
    }

    public IUpdateable<T> IgnoreColumns(bool ignoreAllNullColumns, bool isOffIdentity = false, bool ignoreAllDefaultValue = false)
    {
        // isOffIdentity and ignoreAllDefaultValue are ignored here; in SqlSugar
        // ignoreAllDefaultValue also leaves columns that hold their type's default value
        // unwritten.
        _ignoreNullColumns = ignoreAllNullColumns;
        return this;
    }

    public IUpdateable<T> UpdateColumns(Expression<Func<T, object>> columns)
    {
        _columns = ((NewExpression)columns.Body).Members.Select(member => member.Name).ToArray();
        return this;
    }

    public IUpdateable<T> EnableDiffLogEvent(object businessData = null) => this;

    public IUpdateable<T> Where(Expression<Func<T, bool>> expression)
    {
        _where = expression.Compile();
        return this;
    }

    public Task<int> ExecuteCommandAsync(CancellationToken cancellationToken = default)
    {
        var columns = typeof(T).GetProperties()
            .Where(p => p.CanWrite && p.GetCustomAttribute<Navigate>() == null)
            .Where(p => p.GetCustomAttribute<SugarColumn>() is not { IsPrimaryKey: true } and not { IsOnlyIgnoreUpdate: true })
            .Where(p => _columns == null || _columns.Contains(p.Name))
            .Select(p => (Property: p, Value: p.GetValue(_values)))
            .Where(c => !(_ignoreNullColumns && c.Value == null))
            .ToList();
        return Task.FromResult(_client.Update(_where, row => columns.ForEach(c => c.Property.SetValue(row, c.Value))));
    }
}
