/*
 * Drives the dictionary-item API through HTTP, through CAP topics and through the item and enum
 * services, all on the shared test host. Each test first makes its own category with
 * AddCategoryAsync and adds items under it, so lists can be read per category. CAP messages are
 * handled asynchronously, so those tests poll with WaitForAsync before checking, and refusals are
 * checked as HTTP 400 with the item service's own error codes.
 */
using Rendanix.Dictionary.Request;
using Rendanix.Dictionary.Response;
using Rendanix.Dictionary.Service;
using Rendanix.Model;
using Rendanix.Model.Request;
using Rendanix.Model.Response;
using System.Net.Http.Json;
using Xunit;

namespace Rendanix.Dictionary.Tests;

[Collection("program")]
public class DictionaryItemTests : ProgramTests
{
    /// <summary>
    /// Topics are this prefix plus the handler name: Set, SetStatus, Delete, Deletes and Sync
    /// below.
    /// </summary>
    private const string Topic = "Rendanix.Dictionary.DictionaryItem:";

    public DictionaryItemTests(DictionaryFactory factory) : base(factory)
    {
    }

    /// <summary>
    /// Unlike AddAsync, the add is not asserted; the category Id comes from listing by its code,
    /// which must match exactly one row.
    /// </summary>
    private async Task<long> AddCategoryAsync(string code)
    {
        await PostAsync("dictionary-category/set", new { Name = code, Code = code });
        return (await GetAsync<List<DictionaryCategoryItemResponse>>($"dictionary-category/list?Code={code}")).Single().Id;
    }

    private async Task<DictionaryItemResponse> AddAsync(long categoryId, string code, int orderNo = 0)
    {
        var response = await PostAsync("dictionary-item/set", new { CategoryId = categoryId, Name = code, Code = code, Value = code, OrderNo = orderNo, Remark = "备注" });
        Assert.True(await response.Content.ReadFromJsonAsync<bool>());
        return Assert.Single(await ListAsync(categoryId, code));
    }

    /// <summary>
    /// With no code the URL ends in an empty Code=, which ASP.NET Core binds as null; callers that
    /// pass no code rely on that to list every item of the category.
    /// </summary>
    private Task<List<DictionaryItemResponse>> ListAsync(long categoryId, string code = null)
        => GetAsync<List<DictionaryItemResponse>>($"dictionary-item/list?CategoryId={categoryId}&Code={code}");

    private Task<DictionaryItemResponse> GetByIdAsync(long id) => GetAsync<DictionaryItemResponse>($"dictionary-item/get?Id={id}");

    [Fact]
    public async Task Page_list_get_and_GetListAsync_read_the_items()
    {
        var code = Unique("browse");
        var categoryId = await AddCategoryAsync(code);
        var codes = new[] { code + 0, code + 1, code + 2 };
        // Added with OrderNo 2, 0, 1; page 1 of size 2 must hold codes[0] and codes[1], and
        // GetListAsync must return all three in that order, so both read in OrderNo order rather
        // than insertion order.
        foreach (var i in new[] { 2, 0, 1 })
        {
            await AddAsync(categoryId, codes[i], i);
        }

        var page = await GetAsync<PagedList<DictionaryItemResponse>>($"dictionary-item/page?CategoryId={categoryId}&PageIndex=1&PageSize=2");
        Assert.Equal(3, page.TotalCount);
        Assert.Equal(codes[..2], page.Items.Select(x => x.Code));
        var item = Assert.Single(await ListAsync(categoryId, codes[1]));
        // AddAsync sets Value to the code as well, so get by Id returns the code as Value.
        Assert.Equal(codes[1], (await GetByIdAsync(item.Id)).Value);

        var service = (DictionaryItemService)Service<IDictionaryItemService>();
        Assert.Equal(codes, (await service.GetListAsync(categoryId)).Select(x => x.Code));
    }

    [Fact]
    public async Task ListByCategory_reads_by_category_code_with_and_without_status()
    {
        var code = Unique("bycode");
        var categoryId = await AddCategoryAsync(code);
        await AddAsync(categoryId, code + "a");
        var disabled = await AddAsync(categoryId, code + "b");
        await PostAsync("dictionary-item/set-status", new { disabled.Id, Status = BaseStatus.Disable });
        // The category itself is disabled too, yet list-by-category still returns both items when
        // no Status is given.
        await PostAsync("dictionary-category/set-status", new { Id = categoryId, Status = BaseStatus.Disable });

        var all = await GetAsync<List<DictionaryItemResponse>>($"dictionary-item/list-by-category?Code={code}");
        Assert.Equal(new[] { code + "a", code + "b" }, all.Select(x => x.Code));
        var byStatus = await GetAsync<List<DictionaryItemResponse>>($"dictionary-item/list-by-category?Code={code}&Status=0");
        Assert.Equal(disabled.Id, Assert.Single(byStatus).Id);

        var empty = Unique("empty");
        await AddCategoryAsync(empty);
        // A category with no items yields one entry with Id 0, not an empty list.
        Assert.Equal(0, Assert.Single(await GetAsync<List<DictionaryItemResponse>>($"dictionary-item/list-by-category?Code={empty}")).Id);
    }

    [Fact]
    public async Task Set_adds_or_updates_and_refuses_the_same_name_or_code()
    {
        var code = Unique("set");
        var categoryId = await AddCategoryAsync(code);
        var added = await AddAsync(categoryId, code);
        Assert.True(added.Id > 0);

        // The update sends neither Value nor Remark; Value stays as added and CreateTime is
        // unchanged.
        await PostAsync("dictionary-item/set", new { added.Id, CategoryId = categoryId, Name = code + "x", Code = code });
        var after = await GetByIdAsync(added.Id);
        Assert.Equal(code + "x", after.Name);
        Assert.Equal(code, after.Value);
        Assert.Equal(added.CreateTime, after.CreateTime);

        await AssertRefusedAsync(PostAsync("dictionary-item/set", new { CategoryId = categoryId, Name = code + "x", Code = Unique("other") }), ErrorCode.sameNameOrCodeExists);
        await AssertRefusedAsync(PostAsync("dictionary-item/set", new { CategoryId = categoryId, Name = Unique("other"), Code = code }), ErrorCode.sameNameOrCodeExists);
        // 集团 is a seeded org_type item name, not a name in this category, so the refusal shows the
        // name check is not limited to the item's own category.
        await AssertRefusedAsync(PostAsync("dictionary-item/set", new { added.Id, CategoryId = categoryId, Name = "集团", Code = code }), ErrorCode.sameNameOrCodeExists);
    }

    [Fact]
    public async Task SetStatus_disables_and_refuses_an_undefined_status()
    {
        var code = Unique("status");
        var added = await AddAsync(await AddCategoryAsync(code), code);
        await PostAsync("dictionary-item/set-status", new { added.Id, Status = BaseStatus.Disable });
        Assert.Equal(BaseStatus.Disable, (await GetByIdAsync(added.Id)).Status);

        // Items answer an undefined status with invalidStatus, where categories use PARAM_INVALID.
        await AssertRefusedAsync(PostAsync("dictionary-item/set-status", new { added.Id, Status = 7 }), ErrorCode.invalidStatus);
    }

    [Fact]
    public async Task Delete_hides_the_item_and_refuses_an_unknown_id()
    {
        var code = Unique("delete");
        var categoryId = await AddCategoryAsync(code);
        var added = await AddAsync(categoryId, code);

        Assert.True(await (await DeleteAsync($"dictionary-item/delete?Id={added.Id}")).Content.ReadFromJsonAsync<bool>());
        Assert.Empty(await ListAsync(categoryId));
        Assert.Equal(204, (int)(await Client.GetAsync($"{Api}dictionary-item/get?Id={added.Id}")).StatusCode);

        // Deleting the same Id again is refused with dataNil.
        await AssertRefusedAsync(DeleteAsync($"dictionary-item/delete?Id={added.Id}"), ErrorCode.dataNil);
    }

    [Fact]
    public async Task Item_topics_have_the_effect_of_the_service_calls()
    {
        var code = Unique("topic");
        var categoryId = await AddCategoryAsync(code);

        // CAP delivers each message asynchronously, so every step waits until its effect shows
        // before the next step builds on it.
        await PublishAsync(Topic + "Set", new SetDictionaryItemRequest { CategoryId = categoryId, Name = code, Code = code });
        await WaitForAsync(async () => (await ListAsync(categoryId)).Count == 1);
        var item = (await ListAsync(categoryId)).Single();

        await PublishAsync(Topic + "SetStatus", new SetStatusDictionaryItemRequest { Id = item.Id, Status = BaseStatus.Disable });
        await WaitForAsync(async () => (await GetByIdAsync(item.Id)).Status == BaseStatus.Disable);

        await PublishAsync(Topic + "Delete", new KeyDictionaryItemRequest { Id = item.Id });
        await WaitForAsync(async () => (await ListAsync(categoryId)).Count == 0);

        await AddAsync(categoryId, code + "a");
        await AddAsync(categoryId, code + "b");
        // The Deletes topic takes only the category Id and removes every item under it, here the
        // two just added.
        await PublishAsync(Topic + "Deletes", categoryId);
        await WaitForAsync(async () => (await ListAsync(categoryId)).Count == 0);
    }

    [Fact]
    public async Task Sync_adds_updates_deletes_and_publishes_the_result()
    {
        var code = Unique("sync");
        var categoryId = await AddCategoryAsync(code);

        // As with the category sync, the outcome is published to Tests.SyncResult; the test waits
        // for the row and then for a Success result carrying its Id.
        await PublishAsync(Topic + "Sync", new SyncRequest<SetDictionaryItemRequest> { TableName = "item", Id = 1, Data = new() { CategoryId = categoryId, Name = code, Code = code }, ResultEventId = "Tests.SyncResult" });
        await WaitForAsync(async () => (await ListAsync(categoryId)).Count == 1);
        var id = (await ListAsync(categoryId)).Single().Id;
        await WaitForAsync(() => Task.FromResult(SyncResultSubscriber.Results.Any(x => x.BusinessId == id && x.SyncStatus == SyncStatus.Success)));

        var service = Service<IDictionaryItemService>();
        Assert.True(await service.SyncAsync(new() { BusinessId = id, Data = new() { CategoryId = categoryId, Name = code + "x", Code = code }, ResultEventId = "Tests.SyncResult" }));
        Assert.Equal(code + "x", (await GetByIdAsync(id)).Name);

        // A delete sync with no ResultEventId still removes the row.
        await PublishAsync(Topic + "Sync", new SyncRequest<SetDictionaryItemRequest> { BusinessId = id, IsDeleted = true });
        await WaitForAsync(async () => (await ListAsync(categoryId)).Count == 0);
    }

    [Fact]
    public async Task Enum_topic_writes_each_enum_as_a_dictionary_once()
    {
        // The message has a null body; completion is judged by the syncstatus category reaching
        // two items.
        await PublishAsync("Rendanix.Dictionary.Enum:ToDictionary", null);
        await WaitForAsync(async () => (await GetAsync<List<DictionaryItemResponse>>("dictionary-item/list-by-category?Code=syncstatus")).Count == 2);
        var items = await GetAsync<List<DictionaryItemResponse>>("dictionary-item/list-by-category?Code=basestatus");
        Assert.Equal(new[] { "Enabled:0", "Normal:0", "Disable:1" }, items.Select(x => $"{x.Name}:{x.Value}"));

        // Counts each category as 1 plus its items, for example 4 for a category with three items;
        // a second direct ToDictionaryAsync must leave that total unchanged, so enums already
        // written are not added again. Tests in the collection run one at a time, so nothing else
        // changes the total between the two counts.
        var count = (await GetAsync<List<DictionaryCategoryItemResponse>>("dictionary-category/all")).Sum(x => 1 + x.Children.Count());
        await Service<IEnumService>().ToDictionaryAsync();
        Assert.Equal(count, (await GetAsync<List<DictionaryCategoryItemResponse>>("dictionary-category/all")).Sum(x => 1 + x.Children.Count()));
    }
}
