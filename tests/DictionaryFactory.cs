/*
 * Builds one test host for the dictionary API, shared by every class in the program collection
 * through ProgramCollection, so all tests see the same app and data. ProgramTests gives those
 * classes HTTP helpers under Api, scoped service resolution, CAP publishing, polling and a check
 * for HTTP 400 refusals.
 */
using DotNetCore.CAP;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Rendanix.Model;
using System.Collections.Concurrent;
using System.Net.Http.Json;
using Xunit;

namespace Rendanix.Dictionary.Tests;

/// <summary>
/// 由 Program.cs 装配的程序，另加一个收集同步结果的订阅者
/// </summary>
public class DictionaryFactory : WebApplicationFactory<Program>
{
    protected override void ConfigureWebHost(IWebHostBuilder builder)
        => builder.ConfigureServices(services => services.AddTransient<SyncResultSubscriber>());
}

/// <summary>
/// 收集发布到 Tests.SyncResult 的同步结果
/// </summary>
public class SyncResultSubscriber : ICapSubscribe
{
    /// <summary>
    /// This is static because CAP may build a new transient instance for each message; it holds
    /// results from the whole run, so tests look up their own by BusinessId.
    /// </summary>
    public static readonly ConcurrentBag<SyncResult> Results = new();

    [CapSubscribe("Tests.SyncResult")]
    public void Receive(SyncResult result) => Results.Add(result);
}

/// <summary>
/// xUnit creates the factory once for this collection and runs the collection's classes one after
/// another, not in parallel.
/// </summary>
[CollectionDefinition("program")]
public class ProgramCollection : ICollectionFixture<DictionaryFactory>
{
}

/// <summary>
/// 测试基类: HTTP 调用、服务解析、消息发布与等待
/// </summary>
public abstract class ProgramTests
{
    protected const string Api = "/api/dict/";
    protected readonly DictionaryFactory Factory;
    protected readonly HttpClient Client;

    protected ProgramTests(DictionaryFactory factory)
    {
        Factory = factory;
        Client = factory.CreateClient();
    }

    /// <summary>
    /// Appends the first eight hex digits of a new GUID, so repeated runs of a test write different
    /// names into the shared data.
    /// </summary>
    protected static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N")[..8];

    protected Task<T> GetAsync<T>(string url) => Client.GetFromJsonAsync<T>(Api + url);

    protected Task<HttpResponseMessage> PostAsync(string url, object body) => Client.PostAsJsonAsync(Api + url, body);

    protected Task<HttpResponseMessage> DeleteAsync(string url) => Client.DeleteAsync(Api + url);

    protected T Service<T>() => Factory.Services.CreateScope().ServiceProvider.GetRequiredService<T>();

    protected Task PublishAsync(string topic, object body) => Service<ICapPublisher>().PublishAsync(topic, body);

    /// <summary>
    /// 在 15 秒内等待条件成立
    /// </summary>
    protected static async Task WaitForAsync(Func<Task<bool>> condition)
    {
        // The condition is checked up to 151 times with 100 ms between checks; the final Assert
        // makes a wait that runs out fail the test.
        for (var i = 0; i < 150 && !await condition(); i++)
        {
            await Task.Delay(100);
        }
        Assert.True(await condition());
    }

    /// <summary>
    /// 断言请求被拒绝(HTTP 400)，且正文含错误码
    /// </summary>
    protected static async Task AssertRefusedAsync(Task<HttpResponseMessage> response, ErrorCode code)
    {
        var message = await response;
        Assert.Equal(400, (int)message.StatusCode);
        Assert.Contains(code.ToString(), await message.Content.ReadAsStringAsync());
    }
}
