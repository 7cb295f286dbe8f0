using System.Collections.Generic;
using System.Threading;

/// <summary>
/// A thread-safe first-in first-out queue. Peak takes the oldest item, waiting until one is pushed;
/// after Shutdown it no longer waits and gives null (default), which lets a waiting sender loop go
/// on to a new queue. NotBlockPeak takes the oldest item or gives default at once.
/// </summary>
public class BlockQueue<T>
{
    private readonly Queue<T> items = new Queue<T>();
    private bool shutdown;

    public int Count
    {
        get
        {
            lock (items)
            {
                return items.Count;
            }
        }
    }

    public void Push(T item)
    {
        lock (items)
        {
            items.Enqueue(item);
            Monitor.PulseAll(items);
        }
    }

    public T Peak()
    {
        lock (items)
        {
            while (items.Count == 0 && !shutdown)
            {
                Monitor.Wait(items);
            }
            return items.Count > 0 && !shutdown ? items.Dequeue() : default(T);
        }
    }

    public T NotBlockPeak()
    {
        lock (items)
        {
            return items.Count > 0 ? items.Dequeue() : default(T);
        }
    }

    public void Shutdown()
    {
        lock (items)
        {
            shutdown = true;
            Monitor.PulseAll(items);
        }
    }
}
