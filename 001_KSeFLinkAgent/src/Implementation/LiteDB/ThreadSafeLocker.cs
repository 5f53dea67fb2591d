using System.Collections.Concurrent;
using Quartz;

namespace KSeF.Link.Agent.Implementation.LiteDB;

/// <summary>
/// Process-wide named lock: instances sharing a key wait on each other through the static
/// dictionary.
/// </summary>
public class ThreadSafeLocker : IDisposable
{
    private static readonly ConcurrentDictionary<string, object> _locks = [];
    private static readonly int timeoutMs = 100;
    private readonly string _key;
    private readonly object _lockObject;
    private readonly DateTime startTime;
    private readonly DateTime deadlineTime;

    private ThreadSafeLocker(string key)
    {
        _key = key;
        _lockObject = new object();
        startTime = DateTime.UtcNow;
        // The deadline is fixed at construction, so retries share one wait budget of
        // LockWaitSeconds.
        deadlineTime = startTime.AddSeconds(LockWaitSeconds);
        TryLock();
    }

    public static int LockWaitSeconds = 5;

    public static IDisposable AcquireLock(LiteDBJobStore jobStore, LockType lockType)
    {
        // The job store argument is not used; the lock key depends only on the lock type.
        return new ThreadSafeLocker($"JobLock_{lockType}");
    }

    private void TryLock(int attempt = 0)
    {
        // Throws once the deadline passes, with the elapsed time in milliseconds.
        if (DateTime.UtcNow >= deadlineTime)
            throw new JobPersistenceException($"Cannot find lock for {_key}. Time out: {(int)DateTime.UtcNow.Subtract(startTime).TotalMilliseconds} ms");
        if (_locks.TryGetValue(_key, out var currentValue) == true)
        {
            // Waits up to 100 ms on the current holder's object before trying again.
            if (!Monitor.TryEnter(currentValue, timeoutMs))
            {
                TryLock(++attempt);
                return;
            }
            // Acquiring the holder's monitor does not claim the key; the key only changes hands by
            // adding this instance's own object.
            if (_locks.TryAdd(_key, _lockObject) == true)
            {
                Monitor.Enter(_lockObject);
                return;
            }
            TryLock(++attempt);
        }
        else
        {
            if (_locks.TryAdd(_key, _lockObject) == true)
            {
                Monitor.Enter(_lockObject);
                return;
            }
            TryLock(++attempt);
        }
    }

    /// <summary>
    /// Removes the key before exiting so waiters can add their own object.
    /// </summary>
    public void Dispose()
    {
        _locks.TryRemove(_key, out _);
        Monitor.Exit(_lockObject);
    }
}
