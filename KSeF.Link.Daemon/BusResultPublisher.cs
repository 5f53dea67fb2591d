/*
 * Passes its bus to AbstractHandler, whose GetBus returns it; no members.
 */
using KSeF.Link.Agent.Abstraction;
using Microsoft.Extensions.Logging;
using Rebus.Bus;

public sealed class BusResultPublisher(ILogger<BusResultPublisher> logger, IKSeFLinkDbContext db, IBus bus) : AbstractHandler(bus)
{
}
