/*
 * Exposes dictionary categories as dynamic API endpoints over a SqlSugar repository: paged, list,
 * single and anonymous tree reads, create-or-update, status toggling and deletion. Public SetAsync
 * and the internal SyncAsync both send writes through the private AddAsync and UpdateAsync. Those
 * two share one rule: no two categories may have the same Name or the same Code. DeleteAsync
 * removes a category, then asks the dictionary item service to delete that category's items.
 * SyncAsync applies a replicated change and, on success, publishes the outcome through the CAP
 * publisher when one is registered.
 */
using Rendanix.DataAccess.SqlSugar;
using Rendanix.Dictionary.DataEntity;
using Rendanix.Dictionary.Request;
using Rendanix.Dictionary.Response;
using Rendanix.Model;
using Rendanix.Model.Request;
using Rendanix.Service;
using DotNetCore.CAP;
using Furion.DependencyInjection;
using Furion.DynamicApiController;
using Furion.FriendlyException;
using Mapster;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using SqlSugar;
using System.ComponentModel;

namespace Rendanix.Dictionary.Service;

/// <summary>
/// 系统字典类别服务类
/// </summary>
[DisplayName("系统字典类别服务类"), ApiDescriptionSettings("Dictionary", Module = "dict", Order = 430)]
public class DictionaryCategoryService : IDynamicApiController, IDictionaryCategoryService, IService, ITransient, IPrivateDependency
{
    /// <summary>
    /// Repository for category rows; every category query and write in this class goes through it.
    /// </summary>
    private readonly ISqlSugarRepository<DictionaryCategory> _repository;
    /// <summary>
    /// Used only by DeleteAsync, to remove the items of a deleted category.
    /// </summary>
    private readonly IDictionaryItemService _dictionaryItemService;
    private readonly ICapPublisher _publisher;

    #region 构造函数

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="provider"></param>
    /// <param name="repository"></param>
    /// <param name="dictionaryItemService"></param>
    public DictionaryCategoryService(IServiceProvider provider, ISqlSugarRepository<DictionaryCategory> repository,
        IDictionaryItemService dictionaryItemService)
    {
        _repository = repository;
        _dictionaryItemService = dictionaryItemService;
        // GetService yields null when no CAP publisher is registered, so the service still
        // resolves without CAP; SyncAsync then skips publishing.
        _publisher = provider.GetService<ICapPublisher>();
    }

    #endregion

    /// <summary>
    /// 分页获取系统字典类别
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [HttpGet, DisplayName("获取系统字典类别分页列表"), ApiDescriptionSettings(Name = "page")]
    public virtual async Task<IPagedList<DictionaryCategoryItemResponse>> PageAsync([FromQuery] PageDictionaryCategoryRequest request,
        CancellationToken cancellationToken = default)
    {
        // The Code and Name filters each apply only when the request value is not blank, and they
        // match substrings; results sort by OrderNo then Code and are paged by the request's
        // paging values.
        return await _repository.AsQueryable()
                .WhereIF(!string.IsNullOrWhiteSpace(request.Code?.Trim()), u => u.Code.Contains(request.Code))
                .WhereIF(!string.IsNullOrWhiteSpace(request.Name?.Trim()), u => u.Name.Contains(request.Name))
                .OrderBy(u => new { u.OrderNo, u.Code })
                .ToPagedListAsync<DictionaryCategory, DictionaryCategoryItemResponse>(request, cancellationToken);
    }

    /// <summary>
    /// 获取系统字典类别列表
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("获取系统字典类别列表")]
    public virtual async Task<IEnumerable<DictionaryCategoryItemResponse>> GetListAsync([FromQuery] ListDictionaryCategoryRequest request, CancellationToken cancellationToken = default)
    {
        // Same filters and ordering as PageAsync, but returns every matching row without paging.
        return await _repository.AsQueryable()
                .WhereIF(!string.IsNullOrWhiteSpace(request.Code?.Trim()), u => u.Code.Contains(request.Code))
                .WhereIF(!string.IsNullOrWhiteSpace(request.Name?.Trim()), u => u.Name.Contains(request.Name))
                .OrderBy(u => new { u.OrderNo, u.Code })
                .Select<DictionaryCategoryItemResponse>()
                .ToListAsync(cancellationToken);
    }

    /// <summary>
    /// 获取单条系统字典类别对象实例
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [HttpGet, DisplayName("获取单条系统字典类别对象实例"), ApiDescriptionSettings(Name = "Get")]
    public virtual Task<DictionaryCategoryResponse> GetAsync([FromQuery] KeyDictionaryCategoryRequest request, CancellationToken cancellationToken = default)
    {
        // Looks up by Id and projects straight to the response; unlike DeleteAsync, no not-found
        // check is made here.
        return _repository.AsQueryable().Where(x => x.Id == request.Id)
                    .Select<DictionaryCategoryResponse>().FirstAsync(cancellationToken);
    }

    /// <summary>
    /// 设置系统字典类别
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [HttpPost, DisplayName("设置系统字典类别"), ApiDescriptionSettings(Name = "Set")]
    public virtual async Task<bool> SetAsync(SetDictionaryCategoryRequest request, CancellationToken cancellationToken = default)
    {
        // Updates only when a positive Id already has a stored row; an Id of 0, or for example Id
        // 5 with no row 5, falls through to AddAsync as a new category.
        if (request.Id > 0 && await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken))
        {
            return await UpdateAsync(request, cancellationToken);
        }
        else
        {
            // Only the success flag of AddAsync's (success, new Id) pair is returned to callers.
            return (await AddAsync(request, cancellationToken)).Item1;
        }
    }

    /// <summary>
    /// 设置系统字典类别启/禁用状态
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [HttpPost, DisplayName("设置系统字典类别启/禁用状态"), ApiDescriptionSettings(Name = "SetStatus")]
    public virtual async Task<bool> SetStatusAsync(SetStatusDictionaryCategoryRequest request, CancellationToken cancellationToken = default)
    {
        // Rejects a Status that is not a named BaseStatus member before the database is touched.
        if (!Enum.IsDefined(typeof(BaseStatus), request.Status))
        {
            throw Oops.Oh(ErrorCode.PARAM_INVALID);
        }

        bool result = false;
        // An unknown Id is not an error here; the method then returns false.
        var item = await _repository.AsQueryable().FirstAsync(x => x.Id == request.Id, cancellationToken);
        if (item.HasVal())
        {
            // Only Status is changed on the loaded entity, and IgnoreColumns(true, ...) leaves
            // null-valued columns out of the UPDATE; success means at least one row was affected.
            result = (await _repository.AsUpdateable(item)
                .ReSetValue(x =>
                {
                    x.Status = request.Status;
                })
                .IgnoreColumns(true, false, false)
                .ExecuteCommandAsync(cancellationToken)) > 0;
        }

        return result;
    }

    #region 内部使用

    /// <summary>
    /// 同步系统字典类别
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    /// <param name="cancellationToken"></param>
    [NonAction, DisplayName("同步系统字典类别")]
    public virtual async Task<bool> SyncAsync(SyncRequest<SetDictionaryCategoryRequest> request,
        CancellationToken cancellationToken = default)
    {
        // Starts as a failure, so a request that is neither a valid delete nor carries Data
        // publishes nothing and returns false.
        var result = SyncResult.Fail(request.TableName, request.Id, request.BusinessId);

        // Deletes need a positive BusinessId, the local key of the row; a delete flag with
        // BusinessId 0 falls to the else branch and is applied as an upsert if Data is present.
        if (request.IsDeleted && request.BusinessId > 0)
        {
            result = await DeleteAsync(new KeyDictionaryCategoryRequest() { Id = request.BusinessId })
                ? SyncResult.Success(request.TableName, request.Id, request.BusinessId)
                : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        }
        else
        {
            if (request.Data.HasVal())
            {
                if (request.BusinessId > 0)
                {
                    // A set BusinessId overrides the Id inside Data, so the sync targets the
                    // already-mapped local row.
                    request.Data.Id = request.BusinessId;
                }

                if (request.Data.Id > 0 && await _repository.IsAnyAsync(x => x.Id == request.Data.Id, cancellationToken))
                {
                    result = (await UpdateAsync(request.Data, cancellationToken))
                        ? SyncResult.Success(request.TableName, request.Id, request.BusinessId)
                        : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
                }
                else
                {
                    // After a successful insert the new Id is written back to BusinessId so the
                    // published result carries the local key; for example, BusinessId 0 with
                    // Data.Id 0 inserts, and the new Id replaces the 0.
                    var addResult = await AddAsync(request.Data, cancellationToken);
                    if (addResult.Item1)
                    {
                        request.BusinessId = addResult.Item2;
                    }
                    result = addResult.Item1
                        ? SyncResult.Success(request.TableName, request.Id, request.BusinessId)
                        : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
                }
            }
        }

        // Only successful outcomes with a non-blank ResultEventId are published and return true;
        // every other outcome returns false without publishing.
        if (result != null && result.SyncStatus == SyncStatus.Success && !string.IsNullOrWhiteSpace(request.ResultEventId))
        {
            // With no publisher registered this awaits a completed task, so the method still
            // returns true.
            await (_publisher?.PublishAsync(request.ResultEventId, result, cancellationToken: cancellationToken) ?? Task.CompletedTask);
            return true;
        }

        return false;
    }
    #endregion

    /// <summary>
    /// 删除系统字典类别
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    [HttpDelete, DisplayName("删除系统字典类别"), ApiDescriptionSettings(Name = "Delete")]
    public virtual async Task<bool> DeleteAsync([FromQuery] KeyDictionaryCategoryRequest request, CancellationToken cancellationToken = default)
    {
        var item = await _repository.AsQueryable().FirstAsync(x => x.Id == request.Id, cancellationToken);
        // A missing category throws ENTITY_NOT_FOUND instead of returning false.
        if (!item.HasVal())
        {
            throw Oops.Oh(ErrorCode.ENTITY_NOT_FOUND);
        }
        // Items are deleted only after the category row reports an affected row, and the overall
        // result is false if either step fails.
        var result = await _repository.FakeDeleteUserAsync(item) > 0;

        //删除类别下的所有数据项
        if (result)
            result = await _dictionaryItemService.DeleteAsync(request.Id, cancellationToken);

        return result;
    }

    /// <summary>
    /// Inserts a new category and returns (success, new Id); the Id part is 0 whenever success is
    /// false.
    /// </summary>
    private async Task<(bool, long)> AddAsync(SetDictionaryCategoryRequest request, CancellationToken cancellationToken = default)
    {
        if (request is null)
        {
            throw Oops.Oh(ErrorCode.C0001);
        }

        bool result = false;
        var item = request?.Adapt<DictionaryCategory>();
        // The duplicate check compares Name or Code against existing rows, so a new category
        // sharing either value with any of them throws DICTIONARY_009.
        if (item.HasVal())
        {
            //验证编码和名称是否重复
            if (await _repository.IsAnyAsync(x => (x.Name == item.Name || x.Code == item.Code), cancellationToken))
            {
                throw Oops.Oh(ErrorCode.DICTIONARY_009);
            }

            if (await _repository.InsertAsync(item, cancellationToken))
            {
                // Success also requires the insert to have left a positive Id on the entity.
                result = item.Id > 0;
            }
        }
        return (result, result ? item.Id : 0);
    }

    /// <summary>
    /// Overwrites an existing category from the request; both callers check first that the Id
    /// exists.
    /// </summary>
    private async Task<bool> UpdateAsync(SetDictionaryCategoryRequest request, CancellationToken cancellationToken = default)
    {
        if (request is null)
        {
            throw Oops.Oh(ErrorCode.C0001);
        }

        var item = request?.Adapt<DictionaryCategory>();
        bool result = false;

        // Unlike AddAsync, the duplicate check excludes the row being updated, so it may keep its
        // own Name or Code.
        if (item.HasVal())
        {
            //验证编码和名称是否重复
            if (await _repository.IsAnyAsync(x => (x.Name == item.Name || x.Code == item.Code) && x.Id != item.Id, cancellationToken))
            {
                throw Oops.Oh(ErrorCode.DICTIONARY_009);
            }

            // Null request properties are left out of the UPDATE, so they keep their stored
            // values; success means at least one row changed.
            result = await _repository.AsUpdateable(item).IgnoreColumns(true, false, false).ExecuteCommandAsync(cancellationToken) > 0;
        }
        return result;
    }

    /// <summary>
    /// 匿名接口
    /// </summary>   
    /// <returns></returns>
    [AllowAnonymous, HttpGet, DisplayName("获取系统字典类别分页列表"), ApiDescriptionSettings(Name = "all")]
    public virtual async Task<IEnumerable<DictionaryCategoryItemResponse>> AllAsync(CancellationToken cancellationToken = default)
    {
        // Reachable without authorization; loads every category with its Children navigation and
        // shapes each one via ToResponse, without paging or filters.
        return await _repository.AsQueryable().Includes(x => x.Children)
                                    .Select(x => ToResponse(x))
                .ToListAsync(cancellationToken);
    }

    /// <summary>
    /// Returns null for a null category; otherwise maps the category and attaches its mapped
    /// Children.
    /// </summary>
    private DictionaryCategoryItemResponse ToResponse(DictionaryCategory item)
    {
        if (item is null)
        {
            return null;
        }

        var itemResponse = item?.Adapt<DictionaryCategoryItemResponse>();
        // Relies on Children having been loaded by Includes in AllAsync; the OrderNo-then-Code
        // ordering is done in memory here.
        itemResponse.Children = item.Children.OrderBy(x => x.OrderNo).ThenBy(x => x.Code).Select(y => y.Adapt<DictionaryCategoryItemResponse>());

        return itemResponse;
    }
}
