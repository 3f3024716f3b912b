// 替身: 代替 SqlSugar(SqlSugarCore，NuGet 未提供)。内存查询，仅含本程序调用的成员。
using Mapster;
using System.Linq.Expressions;

namespace SqlSugar;

/// <summary>
/// 单表查询
/// </summary>
public interface ISugarQueryable<T>
{
    ISugarQueryable<T> Where(Expression<Func<T, bool>> expression);

    ISugarQueryable<T> WhereIF(bool isWhere, Expression<Func<T, bool>> expression);

    /// <summary>
    /// 按一个成员，或按匿名对象中的多个成员依次排序
    /// </summary>
    ISugarQueryable<T> OrderBy(Expression<Func<T, object>> expression);

    /// <summary>
    /// 填充一对多导航属性
    /// </summary>
    ISugarQueryable<T> Includes<TReturn>(Expression<Func<T, TReturn>> include);

    ISugarQueryable<T> Skip(int count);

    ISugarQueryable<T> Take(int count);

    /// <summary>
    /// 按名称映射为 TResult
    /// </summary>
    ISugarQueryable<TResult> Select<TResult>();

    ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, TResult>> expression);

    /// <summary>
    /// 左连接: 没有匹配行时右表为默认值对象
    /// </summary>
    ISugarQueryable<T, T2> LeftJoin<T2>(Expression<Func<T, T2, bool>> joinExpression) where T2 : class, new();

    Task<int> CountAsync(CancellationToken cancellationToken = default);

    Task<bool> AnyAsync(CancellationToken cancellationToken = default);

    Task<T> FirstAsync(CancellationToken cancellationToken = default);

    Task<T> FirstAsync(Expression<Func<T, bool>> expression, CancellationToken cancellationToken = default);

    Task<List<T>> ToListAsync(CancellationToken cancellationToken = default);
}

/// <summary>
/// 两表连接查询
/// </summary>
public interface ISugarQueryable<T, T2>
{
    ISugarQueryable<T, T2> WhereIF(bool isWhere, Expression<Func<T, bool>> expression);

    ISugarQueryable<T, T2> WhereIF(bool isWhere, Expression<Func<T, T2, bool>> expression);

    ISugarQueryable<T, T2> OrderBy(Expression<Func<T, T2, object>> expression);

    ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, TResult>> expression);
}

internal static class Sorter
{
    /// <summary>
    /// 排序: 表达式为匿名对象时按其各成员依次排序
    /// </summary>
    public static IEnumerable<TRow> Sort<TRow>(IEnumerable<TRow> rows, LambdaExpression expression, Func<Delegate, TRow, object> key)
    {
        var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
        var parts = body is NewExpression anonymous ? anonymous.Arguments.ToList() : new List<Expression> { body };
        IOrderedEnumerable<TRow> sorted = null;
        foreach (var part in parts)
        {
            var compiled = Expression.Lambda(Expression.Convert(part, typeof(object)), expression.Parameters).Compile();
            sorted = sorted == null ? rows.OrderBy(row => key(compiled, row)) : sorted.ThenBy(row => key(compiled, row));
        }
        return sorted;
    }
}

internal class SugarQueryable<T> : ISugarQueryable<T>
{
    private readonly SqlSugarClient _client;
    private IEnumerable<T> _rows;

    public SugarQueryable(SqlSugarClient client, IEnumerable<T> rows)
    {
        _client = client;
        _rows = rows;
    }

    public ISugarQueryable<T> Where(Expression<Func<T, bool>> expression)
    {
        var predicate = expression.Compile();
        _rows = _rows.Where(row => SqlSugarClient.Safe(() => predicate(row)));
        return this;
    }

    public ISugarQueryable<T> WhereIF(bool isWhere, Expression<Func<T, bool>> expression) => isWhere ? Where(expression) : this;

    public ISugarQueryable<T> OrderBy(Expression<Func<T, object>> expression)
    {
        // Each call sorts the whole sequence again with a stable sort, so a second OrderBy becomes
        // the primary key and the first only breaks ties; SqlSugar instead appends a later OrderBy
        // to the ORDER BY clause after the earlier one.
        _rows = Sorter.Sort(_rows, expression, (key, row) => ((Func<T, object>)key)(row));
        return this;
    }

    public ISugarQueryable<T> Includes<TReturn>(Expression<Func<T, TReturn>> include)
    {
        var rows = _rows.ToList();
        // The include lambda must be a bare member access, and Include fills only list-typed
        // navigations, one-to-many; SqlSugar's Includes also accepts one-to-one navigations.
        _client.Include(typeof(T), rows.Cast<object>(), ((MemberExpression)include.Body).Member.Name);
        _rows = rows;
        return this;
    }

    public ISugarQueryable<T> Skip(int count)
    {
        _rows = _rows.Skip(count);
        return this;
    }

    public ISugarQueryable<T> Take(int count)
    {
        _rows = _rows.Take(count);
        return this;
    }

    public ISugarQueryable<TResult> Select<TResult>() => new SugarQueryable<TResult>(_client, _rows.Select(row => row.Adapt<TResult>()));

    public ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, TResult>> expression)
        => new SugarQueryable<TResult>(_client, _rows.Select(expression.Compile()));

    public ISugarQueryable<T, T2> LeftJoin<T2>(Expression<Func<T, T2, bool>> joinExpression) where T2 : class, new()
    {
        var on = joinExpression.Compile();
        var right = _client.Rows(typeof(T2)).Cast<T2>().ToList();
        return new SugarQueryable<T, T2>(_client, _rows.SelectMany(left =>
        {
            var matches = right.Where(row => SqlSugarClient.Safe(() => on(left, row))).ToList();
            return matches.Count > 0 ? matches.Select(row => (left, row)) : new[] { (left, new T2()) };
        }));
    }

    /// <summary>
    /// Here and in the other async members the token is ignored and the result is computed before a
    /// completed task is returned, whereas SqlSugar sends the query to the database.
    /// </summary>
    public Task<int> CountAsync(CancellationToken cancellationToken = default) => Task.FromResult(_rows.Count());

    public Task<bool> AnyAsync(CancellationToken cancellationToken = default) => Task.FromResult(_rows.Any());

    public Task<T> FirstAsync(CancellationToken cancellationToken = default) => Task.FromResult(_rows.FirstOrDefault());

    public Task<T> FirstAsync(Expression<Func<T, bool>> expression, CancellationToken cancellationToken = default)
        => Where(expression).FirstAsync(cancellationToken);

    public Task<List<T>> ToListAsync(CancellationToken cancellationToken = default) => Task.FromResult(_rows.ToList());
}

internal class SugarQueryable<T, T2> : ISugarQueryable<T, T2>
{
    private readonly SqlSugarClient _client;
    private IEnumerable<(T, T2)> _rows;

    public SugarQueryable(SqlSugarClient client, IEnumerable<(T, T2)> rows)
    {
        _client = client;
        _rows = rows;
    }

    public ISugarQueryable<T, T2> WhereIF(bool isWhere, Expression<Func<T, bool>> expression)
    {
        var predicate = expression.Compile();
        return WhereIF(isWhere, (left, right) => predicate(left));
    }

    public ISugarQueryable<T, T2> WhereIF(bool isWhere, Expression<Func<T, T2, bool>> expression)
    {
        if (isWhere)
        {
            var predicate = expression.Compile();
            _rows = _rows.Where(row => SqlSugarClient.Safe(() => predicate(row.Item1, row.Item2)));
        }
        return this;
    }

    public ISugarQueryable<T, T2> OrderBy(Expression<Func<T, T2, object>> expression)
    {
        _rows = Sorter.Sort(_rows, expression, (key, row) => ((Func<T, T2, object>)key)(row.Item1, row.Item2));
        return this;
    }

    public ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, TResult>> expression)
    {
        var selector = expression.Compile();
        return new SugarQueryable<TResult>(_client, _rows.Select(row => selector(row.Item1, row.Item2)));
    }
}
