using System;
using System.Collections.Concurrent;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace Ralvario.Quokka.Common.Utils;

// FIFO queue - every topic can have capped number of items stacked in a queue
// if number of items exceeds the cap, will work with FullMode (DropOldest default - oldest item will be removed)
// TKey is usually a string - topic name
public class ThreadConsumerPerTopicQueue<TKey, TValue>
{
  /// <summary>
  /// One channel and one reader loop per topic; topics are never removed, so each topic seen keeps
  /// its loop alive for the queue's lifetime.
  /// </summary>
  private readonly ConcurrentDictionary<TKey, Consumer> channels;
  private readonly Action<TKey, TValue> action;
  private readonly int capacity;
  private readonly BoundedChannelFullMode fullMode;

  private class Consumer
  {
    private readonly Channel<TValue> channel;

    public Consumer(Action<TKey, TValue> action, TKey topic, int capacity, BoundedChannelFullMode fullMode)
    {
      var options = new BoundedChannelOptions(capacity)
      {
        FullMode = fullMode,
        SingleWriter = true,
        SingleReader = true
      };
      channel = Channel.CreateBounded<TValue>(options);

      // Items of one topic are handled in order, one at a time, while different topics run in
      // parallel. An exception from action ends the loop for that topic, and items pushed
      // afterwards are never handled.
      Task.Factory.StartNew(async () =>
      {
        while (await channel.Reader.WaitToReadAsync())
        {
          TValue value;
          if (channel.Reader.TryRead(out value))
          {
            action(topic, value);
          }
        }
      });
    }

    public bool Add(TValue item)
    {
      // With DropOldest and the other drop modes this returns true even when full; with Wait it
      // returns false when full instead of blocking.
      return channel.Writer.TryWrite(item);
    }
  }

  public ThreadConsumerPerTopicQueue(Action<TKey, TValue> action, int capacity = 100,
    BoundedChannelFullMode fullMode = BoundedChannelFullMode.DropOldest)
  {
    channels = new ConcurrentDictionary<TKey, Consumer>();
    this.action = action;
    this.capacity = capacity;
    this.fullMode = fullMode;
  }

  public bool Push(TKey topic, TValue item)
  {
    // The first Push for a topic creates its consumer and starts its loop.
    var c = channels.GetOrAdd(topic, c=> new Consumer(action, c, capacity, fullMode));
    return c.Add(item);
  }
}
