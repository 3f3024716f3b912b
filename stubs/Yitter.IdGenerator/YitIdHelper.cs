// 替身: 代替 Yitter.IdGenerator(NuGet 未提供)。雪花 Id: 毫秒时间戳左移 12 位加序号，唯一且递增。
namespace Yitter.IdGenerator;

/// <summary>
/// 雪花 Id 生成
/// </summary>
public static class YitIdHelper
{
    private static readonly long Epoch = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks / TimeSpan.TicksPerMillisecond;
    private static readonly object Lock = new();
    private static long _lastId;

    /// <summary>
    /// 下一个 Id
    /// </summary>
    public static long NextId()
    {
        lock (Lock)
        {
            var id = (DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond - Epoch) << 12;
            _lastId = id > _lastId ? id : _lastId + 1;
            return _lastId;
        }
    }
}
