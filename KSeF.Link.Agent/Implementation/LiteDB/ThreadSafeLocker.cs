using System.Collections.Concurrent;
using Quartz;

namespace KSeF.Link.Agent.Implementation.LiteDB;

/// <summary>
/// Process-wide named lock: instances sharing a key wait on each other through the static
/// dictionary. It is not tied to a thread, so it may be released after an await.
/// </summary>
public class ThreadSafeLocker : IDisposable
{
    private static readonly ConcurrentDictionary<string, SemaphoreSlim> _locks = [];
    private static readonly int timeoutMs = 100;
    private readonly string _key;
    private readonly SemaphoreSlim _lockObject;
    private readonly DateTime startTime;
    private readonly DateTime deadlineTime;

    private ThreadSafeLocker(string key)
    {
        _key = key;
        _lockObject = _locks.GetOrAdd(key, _ => new SemaphoreSlim(1, 1));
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
        // Waits up to 100 ms at a time; throws once the deadline passes, with the elapsed time in
        // milliseconds.
        while (!_lockObject.Wait(timeoutMs))
        {
            if (DateTime.UtcNow >= deadlineTime)
                throw new JobPersistenceException($"Cannot find lock for {_key}. Time out: {(int)DateTime.UtcNow.Subtract(startTime).TotalMilliseconds} ms");
        }
    }

    /// <summary>
    /// Lets the next waiter for the key in.
    /// </summary>
    public void Dispose()
    {
        _lockObject.Release();
    }
}
