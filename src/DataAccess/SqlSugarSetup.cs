/*
 * Builds a single SqlSugarClient while services are registered. It first gives the client a filter
 * that hides soft-deleted IDataEntity rows, then writes seed data, and only then registers the
 * client. Each concrete class in this assembly that implements IEntitySeedData<> seeds from the
 * first such interface it has. Repositories are registered per scope over that one client, and a
 * paging extension turns a query into a PagedList.
 */
using Microsoft.Extensions.DependencyInjection;
using Rendanix.DataAccess.Abstractions;
using Rendanix.Model;
using Rendanix.Model.Request;
using Rendanix.Model.Response;
using SqlSugar;
using System.Reflection;

namespace Rendanix.DataAccess.SqlSugar;

/// <summary>
/// SqlSugar 配置: 客户端、仓储、软删除过滤器、种子数据与分页
/// </summary>
public static class SqlSugarSetup
{
    /// <summary>
    /// 注册客户端(已加软删除过滤器并写入种子数据)与仓储
    /// </summary>
    public static IServiceCollection AddSqlSugar(this IServiceCollection services)
    {
        var client = new SqlSugarClient();
        // This filter is added before the seed loop, so the existence checks in Seed also go
        // through it.
        client.AddTableFilter<IDataEntity>(x => !x.IsDeleted);

        foreach (var type in typeof(SqlSugarSetup).Assembly.GetTypes().Where(x => x.IsClass && !x.IsAbstract))
        {
            var seedData = type.GetInterfaces().FirstOrDefault(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IEntitySeedData<>));
            if (seedData != null)
            {
                // Seed is generic, so reflection closes it over the T taken from the interface. It
                // is then invoked with a new instance of the seed class, which needs a public
                // parameterless constructor or Activator throws. An exception thrown inside Seed
                // arrives wrapped in a TargetInvocationException.
                typeof(SqlSugarSetup).GetMethod(nameof(Seed), BindingFlags.NonPublic | BindingFlags.Static)
                    .MakeGenericMethod(seedData.GetGenericArguments())
                    .Invoke(null, new[] { client, Activator.CreateInstance(type) });
            }
        }

        services.AddSingleton(client);
        // This is an open generic mapping: a request for ISqlSugarRepository<X> yields a new
        // SqlSugarRepository<X> per scope, and all of them share the singleton client.
        services.AddScoped(typeof(ISqlSugarRepository<>), typeof(SqlSugarRepository<>));
        return services;
    }

    /// <summary>
    /// 分页: 当页数据映射为 TResult，并带总条数
    /// </summary>
    public static async Task<IPagedList<TResult>> ToPagedListAsync<TEntity, TResult>(this ISugarQueryable<TEntity> queryable, PageRequest request, CancellationToken cancellationToken = default)
    {
        // The count covers the whole query before Skip/Take, so TotalCount does not depend on the
        // page. For example, PageIndex 3 with PageSize 20 skips 40 rows and returns rows 41 to 60.
        var totalCount = await queryable.CountAsync(cancellationToken);
        var items = await queryable.Skip((request.PageIndex - 1) * request.PageSize).Take(request.PageSize)
            .Select<TResult>().ToListAsync(cancellationToken);
        return new PagedList<TResult> { PageIndex = request.PageIndex, PageSize = request.PageSize, TotalCount = totalCount, Items = items };
    }

    /// <summary>
    /// 写入尚未保存的种子数据
    /// </summary>
    private static void Seed<T>(SqlSugarClient client, IEntitySeedData<T> seedData) where T : class, IDataEntity, new()
    {
        foreach (var row in seedData.HasData())
        {
            // Only rows whose Id is not yet stored are inserted, so seeding on every start does
            // not duplicate rows. The check blocks on .Result because Seed runs inside synchronous
            // service registration.
            if (!client.Queryable<T>().Where(x => x.Id == row.Id).AnyAsync().Result)
            {
                client.Insert(row);
            }
        }
    }
}
