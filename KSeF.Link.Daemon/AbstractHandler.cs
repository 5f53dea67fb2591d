using Rebus.Bus;

/// <summary>
/// Holds the bus the request handlers reply on.
/// </summary>
public abstract class AbstractHandler(IBus bus)
{
    public IBus GetBus() => bus;
}
