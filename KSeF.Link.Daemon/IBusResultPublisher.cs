/*
 * Extends IKSeFLinkResultPublisher with GetBus, exposing the bus to callers.
 */
using KSeF.Link.Agent.Abstraction;
using Rebus.Bus;

public interface IBusResultPublisher : IKSeFLinkResultPublisher
{
    IBus GetBus();
}
