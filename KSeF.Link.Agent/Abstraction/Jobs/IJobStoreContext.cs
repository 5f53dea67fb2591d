using Quartz;

namespace KSeF.Link.Agent.Abstraction.Jobs;

/// <summary>
/// Represents the context for a job store.
/// </summary>
public interface IJobStoreContext
{
    /// <summary>
    /// Gets the name of the scheduler.
    /// </summary>
    string SchedulerName { get; }
}
