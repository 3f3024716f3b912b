/*
 * Provides query, create, update, status, soft-delete and sync operations for dictionary items
 * over a SqlSugar repository, exposed as dynamic API endpoints, with NonAction methods for
 * in-process callers. SetAsync and SyncAsync both choose between the private AddAsync and
 * UpdateAsync by checking whether the target Id already exists. Both of those reject a name or
 * code already used by another row. SyncAsync handles queued sync payloads and publishes a CAP
 * result event after a successful write. Deletes mark rows as deleted rather than removing them.
 */
using Rendanix.Dictionary.DataEntity;
using Rendanix.Dictionary.Request;
using Rendanix.Dictionary.Response;
using Rendanix.Model;
using Rendanix.Model.Request;
using Rendanix.Model.Response;
using Rendanix.Service;
using DotNetCore.CAP;
using Furion;
using Furion.DependencyInjection;
using Furion.DynamicApiController;
using Furion.FriendlyException;
using Mapster;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using SqlSugar;
using System.ComponentModel;
using Yitter.IdGenerator;

namespace Rendanix.Dictionary.Service;

/// <summary>
/// 系统字典值服务类
/// </summary>
public partial class DictionaryItemService
{
    /// <summary>
    /// 分页获取系统字典值列表
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "page"), HttpGet]
    [DisplayName("获取系统字典值分页列表")]
    public virtual async Task<IPagedList<DictionaryItemResponse>> PageAsync([FromQuery] PageDictionaryItemRequest request, CancellationToken cancellationToken = default)
    {
        // Each WhereIF filter applies only when its condition holds, so a CategoryId of 0 or less
        // and a blank or whitespace-only Name, Code or Value add no filter. Text filters match
        // substrings. Sorting by OrderNo and then Code keeps pages stable when OrderNo values tie.
        return await _repository.AsQueryable().
            WhereIF(request.CategoryId > 0, u => u.CategoryId == request.CategoryId).
            WhereIF(!string.IsNullOrWhiteSpace(request.Name?.Trim()), u => u.Name.Contains(request.Name)).
            WhereIF(!string.IsNullOrWhiteSpace(request.Code?.Trim()), u => u.Code.Contains(request.Code)).
            WhereIF(!string.IsNullOrWhiteSpace(request.Value?.Trim()), u => u.Value.Contains(request.Value)).
            OrderBy(u => new { u.OrderNo, u.Code }).ToPagedListAsync<DictionaryItem, DictionaryItemResponse>(request, cancellationToken);
    }

    /// <summary>
    /// 获取系统字典值列表
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [AllowAnonymous]
    [DisplayName("获取系统字典值列表")]
    public virtual async Task<IEnumerable<DictionaryItemResponse>> GetListAsync([FromQuery] ListDictionaryItemRequest request, CancellationToken cancellationToken = default)
    {
        // Uses the same filters and ordering as PageAsync but returns every match. The projection
        // to the response type happens inside the query, not after loading entities.
        return await _repository.AsQueryable().
            WhereIF(request.CategoryId > 0, u => u.CategoryId == request.CategoryId).
            WhereIF(!string.IsNullOrWhiteSpace(request.Name?.Trim()), u => u.Name.Contains(request.Name)).
            WhereIF(!string.IsNullOrWhiteSpace(request.Code?.Trim()), u => u.Code.Contains(request.Code)).
            WhereIF(!string.IsNullOrWhiteSpace(request.Value?.Trim()), u => u.Value.Contains(request.Value)).
            OrderBy(u => new { u.OrderNo, u.Code }).Select<DictionaryItemResponse>().
            ToListAsync(cancellationToken);
    }

    /// <summary>
    /// 单条数据
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Get"), HttpGet]
    [DisplayName("获取单条系统字典值对象实例")]
    public virtual Task<DictionaryItemResponse> GetAsync([FromQuery] KeyDictionaryItemRequest request, CancellationToken cancellationToken = default)
    {
        return _repository.AsQueryable().Where(x => x.Id == request.Id).Select<DictionaryItemResponse>().FirstAsync(cancellationToken);
    }

    /// <summary>
    /// 设置系统字典值
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Set"), HttpPost]
    [DisplayName("设置系统字典值")]
    public virtual async Task<bool> SetAsync(SetDictionaryItemRequest request, CancellationToken cancellationToken = default)
    {
        // An Id of 0 or less goes straight to insert without a lookup. A positive Id also inserts
        // when no row has it, so Id 5 with no row 5 calls AddAsync.
        var exists = request.Id > 0 && await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken);

        // Only the Success flag of AddAsync's tuple is returned; the new Id is dropped here.
        return exists ? await UpdateAsync(request) : (await AddAsync(request)).Success;
    }

    /// <summary>
    /// 设置系统字典值启/禁用状态
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "SetStatus"), HttpPost]
    [DisplayName("设置系统字典值启/禁用状态")]
    public virtual async Task<bool> SetStatusAsync(SetStatusDictionaryItemRequest request, CancellationToken cancellationToken = default)
    {
        // Status must be a defined BaseStatus member; an integer cast to the enum that names no
        // member is rejected before any query runs.
        if (!Enum.IsDefined(typeof(BaseStatus), request.Status)) throw Oops.Oh(ErrorCode.invalidStatus);
        var result = false;

        var model = await _repository.AsQueryable().FirstAsync(x => x.Id == request.Id, cancellationToken);

        // An unknown Id returns false without an error, unlike DeleteAsync, which throws.
        if (model.HasVal())
        {
            // ReSetValue changes only Status on the loaded entity. IgnoreColumns(true, ...) skips
            // null-valued columns in the update. The result is true only when at least one row
            // changed.
            result = await _repository.AsUpdateable(model)
                .ReSetValue(x =>
                {
                    x.Status = request.Status;
                })
                .IgnoreColumns(true, false, false)
                .ExecuteCommandAsync(cancellationToken) > 0;
        }
        return result;
    }

    /// <summary>
    /// 用来做消息队列处理的同步(不作为api接口地址)
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    [NonAction]
    [DisplayName("同步系统字典值")]
    public virtual async Task<bool> SyncAsync(SyncRequest<SetDictionaryItemRequest> request, CancellationToken cancellationToken = default)
    {
        // Starts as Fail, so a payload that is neither a delete with a BusinessId nor carries Data
        // ends as a failure and publishes nothing.
        var result = SyncResult.Fail(request.TableName, request.Id, request.BusinessId);

        // A delete needs a positive BusinessId. If that row is missing, DeleteAsync throws dataNil
        // and the exception leaves this method.
        if (request.IsDeleted && request.BusinessId > 0)
        {
            result = await DeleteAsync(new KeyDictionaryItemRequest() { Id = request.BusinessId })
                ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        }
        else if (request.Data.HasVal())
        {
            // BusinessId takes priority over the Id inside Data, so the sync always targets the
            // record it names.
            if (request.BusinessId > 0)
            {
                request.Data.Id = request.BusinessId;
            }

            if (request.Data.Id > 0 && await _repository.IsAnyAsync(x => x.Id == request.Data.Id, cancellationToken))
            {
                result = await UpdateAsync(request.Data, cancellationToken)
                    ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
            else
            {
                // AddAsync returns Id 0 on failure, so BusinessId changes only on success.
                var (success, id) = await AddAsync(request.Data, cancellationToken);
                if (success)
                {
                    // The new key goes into BusinessId so the Success result published below
                    // carries it.
                    request.BusinessId = id;
                }

                result = success ? SyncResult.Success(request.TableName, request.Id, request.BusinessId)
                : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
        }

        // Returns true only when the write succeeded and a ResultEventId is present. A successful
        // write with no ResultEventId still returns false.
        if (result?.SyncStatus == SyncStatus.Success && !string.IsNullOrWhiteSpace(request.ResultEventId))
        {
            // The publisher is resolved from the provider at call time, and the result object is
            // published under the topic named by ResultEventId.
            await _serviceProvider.GetService<ICapPublisher>()?.PublishAsync(request.ResultEventId, result, cancellationToken: cancellationToken);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 删除系统字典值
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Delete"), HttpDelete]
    [DisplayName("删除系统字典值")]
    public virtual async Task<bool> DeleteAsync([FromQuery] KeyDictionaryItemRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.paramsError);

        var model = await _repository.AsQueryable().FirstAsync(x => x.Id == request.Id, cancellationToken);
        // A missing row throws dataNil rather than returning false.
        if (!model.HasVal()) throw Oops.Oh(ErrorCode.dataNil);

        // FakeDeleteUserAsync performs the soft delete. The method returns true when at least one
        // row is affected.
        return await _repository.FakeDeleteUserAsync(model, cancellationToken) > 0;
    }

    /// <summary>
    /// 新增系统字典值
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private async Task<(bool Success, long Id)> AddAsync(SetDictionaryItemRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.paramsError);
        // Mapster copies the request into a new entity, including any Id the caller set.
        var model = request?.Adapt<DictionaryItem>();

        var result = false;

        if (model.HasVal())
        {
            // Any existing row with the same Name or the same Code blocks the insert. For example,
            // a new item with Code "x" fails if another item already uses "x", even under a
            // different name.
            if (await _repository.IsAnyAsync(x => x.Name == model.Name || x.Code == model.Code, cancellationToken))
            {
                throw Oops.Oh(ErrorCode.sameNameOrCodeExists);
            }
            if (await _repository.InsertAsync(model, cancellationToken))
            {
                // Success also requires the entity to carry a positive Id after the insert.
                result = model.Id > 0;
            }
        }

        return (result, result ? model.Id : 0);
    }

    /// <summary>
    /// 修改系统字典值
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private async Task<bool> UpdateAsync(SetDictionaryItemRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.paramsError);
        var model = request?.Adapt<DictionaryItem>();

        var result = false;

        if (model.HasVal())
        {
            // The Id != model.Id clause excludes the row itself, so resaving item 7 with its own
            // name passes. A different row that shares the name or code still throws.
            if (await _repository.IsAnyAsync(x => (x.Name == model.Name || x.Code == model.Code) && x.Id != model.Id, cancellationToken))
            {
                throw Oops.Oh(ErrorCode.sameNameOrCodeExists);
            }
            // IgnoreColumns(true, ...) leaves columns whose mapped value is null unchanged, so a
            // partial request updates only the fields it fills.
            result = await _repository.AsUpdateable(model)
                .IgnoreColumns(true, false, false)
                .ExecuteCommandAsync(cancellationToken) > 0;
        }

        return result;
    }

    #region 获取下拉值
    /// <summary>
    /// 根据字典类型编码获取列表
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("获取系统字典值列表")]
    [ApiDescriptionSettings(Name = "listByCategory"), HttpGet]
    public virtual async Task<IEnumerable<DictionaryItemResponse>> GetListAsync([FromQuery] GetListByCategoryRequest request, CancellationToken cancellationToken = default)
    {
        // Starts from categories and left-joins their items, then returns only the item side
        // projected to responses. A non-blank Code restricts results to that category by exact
        // match. Any Status value, whatever it is, turns on the pair filter. That filter keeps a
        // normal category with normal or disabled items and a disabled category with disabled
        // items, so it drops normal items under a disabled category.
        return await _repositoryCategory.AsQueryable()
            .LeftJoin<Rendanix.Model.Dictionaries.DictionaryItem>((u, a) => u.Id == a.CategoryId)
            .WhereIF(request != null && !string.IsNullOrWhiteSpace(request.Code), u => u.Code == request.Code)
            .WhereIF(request.Status.HasValue, (u, a) => (u.Status == BaseStatus.Normal && a.Status == BaseStatus.Normal) || (u.Status == BaseStatus.Normal && a.Status == BaseStatus.Disable) || (u.Status == BaseStatus.Disable && a.Status == BaseStatus.Disable))
            .OrderBy((u, a) => new { a.OrderNo, a.Code })
            .Select((u, a) => a).Select<DictionaryItemResponse>()
            .ToListAsync(cancellationToken);
    }

    /// <summary>
    /// 获取下拉列表
    /// </summary>
    /// <param name="categoryId"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("获取系统字典值列表")]
    [NonAction]
    public virtual async Task<IEnumerable<DictionaryItemResponse>> GetListAsync(long categoryId = 0, CancellationToken cancellationToken = default)
    {
        // A categoryId of 0 returns items from all categories, in the same OrderNo then Code
        // order.
        return await _repository.AsQueryable()
            .WhereIF(categoryId > 0, u => u.CategoryId == categoryId)
            .OrderBy(u => new { u.OrderNo, u.Code }).Select<DictionaryItemResponse>()
            .ToListAsync(cancellationToken);
    }
    #endregion

    /// <summary>
    /// 根据字典类型Id删除字典值
    /// </summary>
    /// <param name="categoryId"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [NonAction]
    [DisplayName("根据字典类型Id删除字典值")]
    public virtual async Task<bool> DeleteAsync(long categoryId, CancellationToken cancellationToken = default)
    {
        // Starts as true, so a category with no items counts as deleted successfully.
        var result = true;

        if (await _repository.IsAnyAsync(x => x.CategoryId == categoryId, cancellationToken))
        {
            // Soft-deletes every item of the category in one statement. UpdateColumns writes only
            // IsDeleted, ModifyTime and ModifyBy, and EnableDiffLogEvent raises SqlSugar's
            // diff-log event for the change.
            result = await _repository.AsUpdateable()
                .ReSetValue(x => x.IsDeleted = true)
                .IgnoreColumns(true, false, false)
                .EnableDiffLogEvent()
                .UpdateColumns(x => new { x.IsDeleted, x.ModifyTime, x.ModifyBy })
                .Where(x => x.CategoryId == categoryId)
                .ExecuteCommandAsync(cancellationToken) > 0;
        }

        return result;
    }
}
