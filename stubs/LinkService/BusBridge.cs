// Stands in for the Link service for local runs and tests: its own bus on the daemon's InMemNetwork.
using System.Collections.Concurrent;
using System.Text.Json;
using KSeF.Link.Common;
using Rebus.Activation;
using Rebus.Bus;
using Rebus.Config;
using Rebus.Messages;
using Rebus.Serialization.Json;
using Rebus.Transport.InMem;

namespace KSeF.Link.Stubs.LinkService;

/// <summary>
/// A client bus with its own input queue on the shared InMemNetwork: sends Link messages one-way and
/// daemon requests with a wait for the reply (matched by the correlation id, which is the request's
/// message id).
/// </summary>
public sealed class BusBridge : IDisposable
{
    private readonly BuiltinHandlerActivator _activator = new();
    private readonly ConcurrentDictionary<string, TaskCompletionSource<object>> _pending = new();
    private readonly IBus _bus;

    public BusBridge(InMemNetwork network, string inputQueue, ILogger logger)
    {
        _activator.Handle<object>((_, context, reply) =>
        {
            if (context.Headers.TryGetValue(Headers.CorrelationId, out var id) && _pending.TryRemove(id, out var waiting))
            {
                waiting.TrySetResult(reply);
            }
            else
            {
                logger.LogWarning("Reply {Type} matches no waiting request", reply.GetType().Name);
            }
            return Task.CompletedTask;
        });
        var serializerOptions = new JsonSerializerOptions();
        serializerOptions.ConfigureJsonSerializerOptions();
        _bus = Configure.With(_activator)
            .Logging(l => l.Console(Rebus.Logging.LogLevel.Warn))
            .Transport(t => t.UseInMemoryTransport(network, inputQueue))
            .Serialization(s => s.UseSystemTextJson(serializerOptions))
            .Start();
    }

    /// <summary>Sends <paramref name="message"/> one-way to <paramref name="queue"/>.</summary>
    public Task SendAsync(string queue, object message) => _bus.Advanced.Routing.Send(queue, message);

    /// <summary>
    /// Sends <paramref name="request"/> to <paramref name="queue"/> and waits at most
    /// <paramref name="timeout"/> for its reply (TimeoutException otherwise).
    /// </summary>
    public async Task<object> RequestAsync(string queue, object request, TimeSpan timeout, CancellationToken cancellationToken = default)
    {
        var id = Guid.NewGuid().ToString();
        var waiting = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
        _pending[id] = waiting;
        try
        {
            await _bus.Advanced.Routing.Send(queue, request, new Dictionary<string, string>
            {
                [Headers.MessageId] = id,
                [Headers.CorrelationId] = id,
            });
            return await waiting.Task.WaitAsync(timeout, cancellationToken);
        }
        finally
        {
            _pending.TryRemove(id, out _);
        }
    }

    public void Dispose()
    {
        _bus.Dispose();
        _activator.Dispose();
    }
}
