/*
 * Names four lock kinds: whole database, job, trigger and calendar.
 */
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Models.Contexts;

namespace KSeF.Link.Agent.Implementation.LiteDB;

public enum LockType
{
    Database,
    Job,
    Trigger,
    Calendar
}
