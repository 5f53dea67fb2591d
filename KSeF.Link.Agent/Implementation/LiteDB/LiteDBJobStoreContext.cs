/*
 * Carries a scheduler name as an IJobStoreContext; the name is set at construction and fixed
 * after.
 */
using KSeF.Link.Agent.Abstraction.Jobs;

namespace KSeF.Link.Agent.Implementation.LiteDB;

public class LiteDBJobStoreContext : IJobStoreContext
{
    public LiteDBJobStoreContext(string name)
    {
        SchedulerName = name;
    }

    public string SchedulerName { get; init; }
}
