/*
 * Drives the dictionary-category API through HTTP on the shared test host and calls SyncAsync on
 * the service directly. Each test makes its own rows under a Unique code, because rows from other
 * tests stay in the host. It reads them back through page, list, get and all, and checks refusals
 * as HTTP 400 carrying an error code.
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
public class DictionaryCategoryTests : ProgramTests
{
    public DictionaryCategoryTests(DictionaryFactory factory) : base(factory)
    {
    }

    /// <summary>
    /// Posting set without an Id adds a row; its Id is then found by listing on its Code, and
    /// Assert.Single fails the test unless exactly one row has that code.
    /// </summary>
    private async Task<DictionaryCategoryItemResponse> AddAsync(string code, int orderNo = 0)
    {
        var response = await PostAsync("dictionary-category/set", new { Name = code, Code = code, OrderNo = orderNo, Remark = "备注" });
        Assert.True(await response.Content.ReadFromJsonAsync<bool>());
        return Assert.Single(await GetAsync<List<DictionaryCategoryItemResponse>>($"dictionary-category/list?Code={code}"));
    }

    private Task<DictionaryCategoryResponse> GetByIdAsync(long id) => GetAsync<DictionaryCategoryResponse>($"dictionary-category/get?Id={id}");

    [Fact]
    public async Task Seed_data_is_there_at_start()
    {
        // Depends on the org_type category seeded at startup; Children is compared in order, so a
        // change to the seeded items or to their order fails here.
        var category = (await GetAsync<List<DictionaryCategoryItemResponse>>("dictionary-category/all")).Single(x => x.Code == "org_type");
        Assert.Equal("机构类型", category.Name);
        Assert.Equal(new[] { "集团", "公司", "部门", "区域", "组" }, category.Children.Select(x => x.Name));
    }

    [Fact]
    public async Task Page_list_get_and_all_read_the_categories()
    {
        var prefix = Unique("browse");
        // Inserted with OrderNo 2, 0, 1, so insertion order and OrderNo order differ. With
        // PageSize 2, sorting by OrderNo puts prefix+0 and prefix+1 on page 1 and prefix+2 alone
        // on page 2, which the page assertions expect; the Code and Name filters both match all
        // three from the prefix alone.
        foreach (var i in new[] { 2, 0, 1 })
        {
            await AddAsync(prefix + i, i);
        }

        var page = await GetAsync<PagedList<DictionaryCategoryItemResponse>>($"dictionary-category/page?Code={prefix}&PageIndex=2&PageSize=2");
        Assert.Equal(3, page.TotalCount);
        Assert.Equal(prefix + 2, Assert.Single(page.Items).Code);

        var list = await GetAsync<List<DictionaryCategoryItemResponse>>($"dictionary-category/list?Name={prefix}");
        Assert.Equal(new[] { prefix + 0, prefix + 1, prefix + 2 }, list.Select(x => x.Code));
        Assert.Equal(prefix + 0, (await GetByIdAsync(list[0].Id)).Code);
        var all = await GetAsync<List<DictionaryCategoryItemResponse>>("dictionary-category/all");
        Assert.Empty(all.Single(x => x.Code == prefix + 1).Children);
    }

    [Fact]
    public async Task Set_adds_or_updates_and_refuses_the_same_name_or_code()
    {
        var code = Unique("set");
        var added = await AddAsync(code);
        var before = await GetByIdAsync(added.Id);

        // The update sends no Remark, yet Remark stays 备注 and CreateTime stays as inserted;
        // keeping its own Code passes, so a row does not clash with itself.
        Assert.True(await (await PostAsync("dictionary-category/set", new { added.Id, Name = code + "x", Code = code })).Content.ReadFromJsonAsync<bool>());
        var after = await GetByIdAsync(added.Id);
        Assert.Equal(code + "x", after.Name);
        Assert.Equal("备注", after.Remark);
        Assert.Equal(before.CreateTime, after.CreateTime);

        // An add that clashes on either Name or Code is refused, and so is an update that takes
        // another row's code, here the seeded org_type.
        await AssertRefusedAsync(PostAsync("dictionary-category/set", new { Name = code + "x", Code = Unique("other") }), ErrorCode.DICTIONARY_009);
        await AssertRefusedAsync(PostAsync("dictionary-category/set", new { Name = Unique("other"), Code = code }), ErrorCode.DICTIONARY_009);
        await AssertRefusedAsync(PostAsync("dictionary-category/set", new { added.Id, Name = code, Code = "org_type" }), ErrorCode.DICTIONARY_009);
    }

    [Fact]
    public async Task SetStatus_disables_and_refuses_an_undefined_status()
    {
        var added = await AddAsync(Unique("status"));
        await PostAsync("dictionary-category/set-status", new { added.Id, Status = BaseStatus.Disable });
        Assert.Equal(BaseStatus.Disable, (await GetByIdAsync(added.Id)).Status);

        // 7 is posted as a raw number that the test treats as no defined status; the category
        // service answers PARAM_INVALID.
        await AssertRefusedAsync(PostAsync("dictionary-category/set-status", new { added.Id, Status = 7 }), ErrorCode.PARAM_INVALID);
    }

    [Fact]
    public async Task Delete_hides_the_category_and_its_items()
    {
        var code = Unique("delete");
        var added = await AddAsync(code);
        await PostAsync("dictionary-item/set", new { CategoryId = added.Id, Name = code, Code = code });

        Assert.True(await (await DeleteAsync($"dictionary-category/delete?Id={added.Id}")).Content.ReadFromJsonAsync<bool>());
        Assert.Equal(0, (await GetAsync<PagedList<DictionaryCategoryItemResponse>>($"dictionary-category/page?Code={code}")).TotalCount);
        Assert.Empty(await GetAsync<List<DictionaryCategoryItemResponse>>($"dictionary-category/list?Code={code}"));
        // Read with the raw client, since for a deleted Id the get endpoint answers 204 No
        // Content, which is the status the test checks.
        Assert.Equal(204, (int)(await Client.GetAsync($"{Api}dictionary-category/get?Id={added.Id}")).StatusCode);
        Assert.DoesNotContain(await GetAsync<List<DictionaryCategoryItemResponse>>("dictionary-category/all"), x => x.Code == code);
        Assert.Empty(await GetAsync<List<DictionaryItemResponse>>($"dictionary-item/list-by-category?Code={code}"));
        Assert.Empty(await GetAsync<List<DictionaryItemResponse>>($"dictionary-item/list?CategoryId={added.Id}"));

        await AssertRefusedAsync(DeleteAsync($"dictionary-category/delete?Id={added.Id}"), ErrorCode.ENTITY_NOT_FOUND);
    }

    [Fact]
    public async Task SyncAsync_adds_updates_deletes_and_publishes_the_result()
    {
        var service = (DictionaryCategoryService)Service<IDictionaryCategoryService>();
        var code = Unique("sync");
        var request = new SyncRequest<SetDictionaryCategoryRequest> { TableName = "category", Id = 1, Data = new() { Name = code, Code = code }, ResultEventId = "Tests.SyncResult" };

        Assert.True(await service.SyncAsync(request));
        // SyncAsync writes the new row's Id back into request.BusinessId; the later calls pass it
        // to update and then delete that same row.
        var id = request.BusinessId;
        Assert.Equal(code, (await GetByIdAsync(id)).Name);
        // The result arrives through CAP asynchronously, so the test polls for a Success result
        // with this BusinessId, which also tells it apart from other tests' results.
        await WaitForAsync(() => Task.FromResult(SyncResultSubscriber.Results.Any(x => x.BusinessId == id && x.SyncStatus == SyncStatus.Success)));

        Assert.True(await service.SyncAsync(new() { BusinessId = id, Data = new() { Name = code + "x", Code = code }, ResultEventId = "Tests.SyncResult" }));
        Assert.Equal(code + "x", (await GetByIdAsync(id)).Name);

        Assert.True(await service.SyncAsync(new() { BusinessId = id, IsDeleted = true, ResultEventId = "Tests.SyncResult" }));
        Assert.Empty(await GetAsync<List<DictionaryCategoryItemResponse>>($"dictionary-category/list?Code={code}"));
    }
}
