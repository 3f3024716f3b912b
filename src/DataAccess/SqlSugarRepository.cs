/*
 * Wraps the one shared SqlSugarClient behind ISqlSugarRepository<T>. Queries start from the
 * client's Queryable<T>, and inserts fill in a generated Id first. Soft deletion marks the entity
 * and sends it back as an update instead of removing the row. The IDataEntity constraint is what
 * lets the repository read and set Id, IsDeleted and ModifyTime on any entity type.
 */
using Rendanix.DataAccess.Abstractions;
using SqlSugar;
using System.Linq.Expressions;
using Yitter.IdGenerator;

namespace Rendanix.DataAccess.SqlSugar;

/// <summary>
/// SqlSugar 仓储
/// </summary>
/// <typeparam name="T">实体类型</typeparam>
public interface ISqlSugarRepository<T> where T : class, IDataEntity, new()
{
    /// <summary>
    /// 查询
    /// </summary>
    ISugarQueryable<T> AsQueryable();

    /// <summary>
    /// 是否存在满足条件的数据
    /// </summary>
    Task<bool> IsAnyAsync(Expression<Func<T, bool>> whereExpression, CancellationToken cancellationToken = default);

    /// <summary>
    /// 新增(Id 为 0 时生成雪花Id)
    /// </summary>
    Task<bool> InsertAsync(T entity, CancellationToken cancellationToken = default);

    /// <summary>
    /// 按实体更新
    /// </summary>
    IUpdateable<T> AsUpdateable(T entity);

    /// <summary>
    /// 按条件更新
    /// </summary>
    IUpdateable<T> AsUpdateable();

    /// <summary>
    /// 假删除(软删除)，返回写入的行数
    /// </summary>
    Task<int> FakeDeleteUserAsync(T entity, CancellationToken cancellationToken = default);
}

/// <summary>
/// SqlSugar 仓储
/// </summary>
/// <typeparam name="T">实体类型</typeparam>
public class SqlSugarRepository<T> : ISqlSugarRepository<T> where T : class, IDataEntity, new()
{
    private readonly SqlSugarClient _client;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="client"></param>
    public SqlSugarRepository(SqlSugarClient client)
    {
        _client = client;
    }

    /// <inheritdoc />
    public ISugarQueryable<T> AsQueryable() => _client.Queryable<T>();

    /// <inheritdoc />
    public Task<bool> IsAnyAsync(Expression<Func<T, bool>> whereExpression, CancellationToken cancellationToken = default)
        => AsQueryable().Where(whereExpression).AnyAsync(cancellationToken);

    /// <inheritdoc />
    public Task<bool> InsertAsync(T entity, CancellationToken cancellationToken = default)
    {
        //主键Id 一般用雪花Id
        if (entity.Id == 0)
        {
            // Only an Id of 0 is replaced, and any other value the caller set is inserted
            // unchanged. The entity is changed in place, so after the call the caller can read the
            // new Id from the same object.
            entity.Id = YitIdHelper.NextId();
        }
        // The insert runs synchronously before the task is returned. The result is true when the
        // client reports more than zero affected rows.
        return Task.FromResult(_client.Insert(entity) > 0);
    }

    /// <inheritdoc />
    public IUpdateable<T> AsUpdateable(T entity) => _client.Updateable(entity);

    /// <inheritdoc />
    public IUpdateable<T> AsUpdateable() => _client.Updateable<T>();

    /// <inheritdoc />
    public Task<int> FakeDeleteUserAsync(T entity, CancellationToken cancellationToken = default)
    {
        // Soft delete: the row stays in the table. IsDeleted and a local-time ModifyTime are
        // written through an entity update, and the table filter added in SqlSugarSetup hides the
        // row from later queries. The result is the update's affected-row count.
        entity.IsDeleted = true;
        entity.ModifyTime = DateTime.Now;
        return AsUpdateable(entity).ExecuteCommandAsync(cancellationToken);
    }
}
