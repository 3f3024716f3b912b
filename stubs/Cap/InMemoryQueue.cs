// 替身: 代替消息中间件(Broker，NuGet 未提供 CAP 的传输包)。同一进程内的内存消息队列:
// 发往某主题的消息送达订阅了该主题的每个组。
using DotNetCore.CAP.Messages;
using DotNetCore.CAP.Transport;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Concurrent;
using System.Threading.Channels;

namespace DotNetCore.CAP;

/// <summary>
/// 注册内存消息队列
/// </summary>
public static class InMemoryQueueCapOptionsExtensions
{
    public static CapOptions UseInMemoryMessageQueue(this CapOptions options)
    {
        options.RegisterExtension(new InMemoryQueueOptionsExtension());
        return options;
    }
}

internal class InMemoryQueueOptionsExtension : ICapOptionsExtension
{
    public void AddServices(IServiceCollection services)
    {
        services.AddSingleton(new CapMessageQueueMakerService("InMemoryQueue"));
        services.AddSingleton<InMemoryQueue>();
        services.AddSingleton<ITransport>(provider => provider.GetRequiredService<InMemoryQueue>());
        services.AddSingleton<IConsumerClientFactory>(provider => provider.GetRequiredService<InMemoryQueue>());
    }
}

/// <summary>
/// 内存队列: 每个组一个通道，记录组订阅的主题
/// </summary>
internal class InMemoryQueue : ITransport, IConsumerClientFactory
{
    private readonly ConcurrentDictionary<string, InMemoryGroup> _groups = new();

    public BrokerAddress BrokerAddress { get; } = new("InMemory", "localhost");

    public Task<OperateResult> SendAsync(TransportMessage message)
    {
        foreach (var (name, group) in _groups.Where(g => g.Value.Topics.ContainsKey(message.GetName())))
        {
            var headers = new Dictionary<string, string>(message.Headers) { [Headers.Group] = name };
            group.Channel.Writer.TryWrite(new TransportMessage(headers, message.Body));
        }
        return Task.FromResult(OperateResult.Success);
    }

    public Task<IConsumerClient> CreateAsync(string groupName, byte groupConcurrent)
        => Task.FromResult<IConsumerClient>(new InMemoryConsumerClient(_groups.GetOrAdd(groupName, _ => new InMemoryGroup()), BrokerAddress));
}

/// <summary>
/// 组: 订阅的主题与消息通道
/// </summary>
internal class InMemoryGroup
{
    public ConcurrentDictionary<string, bool> Topics { get; } = new();

    public Channel<TransportMessage> Channel { get; } = System.Threading.Channels.Channel.CreateUnbounded<TransportMessage>();
}

/// <summary>
/// 组的消费者: 订阅主题，从组的通道读取消息并交给 CAP
/// </summary>
internal class InMemoryConsumerClient : IConsumerClient
{
    private readonly InMemoryGroup _group;

    public InMemoryConsumerClient(InMemoryGroup group, BrokerAddress brokerAddress)
    {
        _group = group;
        BrokerAddress = brokerAddress;
    }

    public BrokerAddress BrokerAddress { get; }

    public Func<TransportMessage, object, Task> OnMessageCallback { get; set; }

    public Action<LogMessageEventArgs> OnLogCallback { get; set; }

    public Task SubscribeAsync(IEnumerable<string> topics)
    {
        foreach (var topic in topics)
        {
            _group.Topics[topic] = true;
        }
        return Task.CompletedTask;
    }

    public async Task ListeningAsync(TimeSpan timeout, CancellationToken cancellationToken)
    {
        await foreach (var message in _group.Channel.Reader.ReadAllAsync(cancellationToken))
        {
            await OnMessageCallback(message, null);
        }
    }

    public Task CommitAsync(object sender) => Task.CompletedTask;

    public Task RejectAsync(object sender) => Task.CompletedTask;

    public ValueTask DisposeAsync() => ValueTask.CompletedTask;
}
