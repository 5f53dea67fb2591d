using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;
using KSeF.Link.Tests.Agent;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Rebus.Activation;
using Rebus.Bus;
using Rebus.Config;
using Rebus.Messages;
using Rebus.Serialization.Json;
using Rebus.Transport.InMem;
using File = System.IO.File;

namespace KSeF.Link.Tests.Daemon;

/// <summary>
/// Daemon hosts share process-wide state (the LiteDB singleton, KSEFLINK_DATA), so their tests run alone.
/// </summary>
[CollectionDefinition(Name, DisableParallelization = true)]
public sealed class DaemonCollection
{
    public const string Name = "daemon";
}

/// <summary>
/// The daemon in-process through its composition, on its own settings file and data folder, with a
/// local listener playing the Link service and a client bus on the daemon's InMemNetwork that sends
/// requests to the Link queue and waits for their replies.
/// </summary>
internal sealed class DaemonHost : IAsyncDisposable
{
    /// <summary>
    /// The daemon's queue: the LinkIdentifier of its Link token.
    /// </summary>
    public const string Queue = AgentHost.LocalLink;

    private readonly ConcurrentDictionary<string, TaskCompletionSource<object>> _pending = new();
    private readonly BuiltinHandlerActivator _activator = new();
    private IBus _client = null!;

    public string Folder { get; } = Directory.CreateTempSubdirectory("ksef-daemon-").FullName;
    public string SettingsPath => Path.Combine(Folder, "appsettings.json");
    public LinkListener Link { get; } = new();
    public string LinkToken { get; private set; } = null!;
    public IHost Host { get; private set; } = null!;
    public IServiceProvider Services => Host.Services;

    /// <summary>
    /// Starts the daemon on the given settings, with a Link (token and service address) added.
    /// </summary>
    public static async Task<DaemonHost> StartAsync(string settingsJson = "{}")
    {
        var daemon = new DaemonHost();
        var settings = JsonNode.Parse(settingsJson)!.AsObject();
        var credentials = settings["Credentials"] ??= new JsonObject();
        daemon.LinkToken = AgentHost.Token(Queue, daemon.Link.Url);
        credentials["Link"] = new JsonObject { ["NS"] = "ns1", ["Service"] = "svc1", ["Token"] = daemon.LinkToken, ["Secret"] = "secret1" };
        settings["CallbackUrl"] = daemon.Link.Url;
        settings["RefreshTokenUrl"] = daemon.Link.Url;
        File.WriteAllText(daemon.SettingsPath, settings.ToJsonString());

        daemon.Host = await AgentHost.StartDaemonAsync(daemon.Folder, daemon.SettingsPath);

        daemon._activator.Handle<object>(async (_, context, reply) =>
        {
            if (context.Headers.TryGetValue(Headers.InReplyTo, out var id) && daemon._pending.TryRemove(id, out var waiting))
                waiting.TrySetResult(reply);
            await Task.CompletedTask;
        });
        var json = daemon.Services.GetRequiredService<IOptions<JsonSerializerOptions>>().Value;
        daemon._client = Configure.With(daemon._activator)
            .Transport(t => t.UseInMemoryTransport(daemon.Services.GetRequiredService<InMemNetwork>(), $"client-{Guid.NewGuid():N}"))
            .Serialization(s => s.UseSystemTextJson(json))
            .Start();
        return daemon;
    }

    /// <summary>
    /// Sends the request to the daemon's queue and waits (bounded) for its reply.
    /// </summary>
    public async Task<TReply> RequestAsync<TReply>(object request, int timeoutSeconds = 10)
    {
        var id = Guid.NewGuid().ToString();
        var waiting = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
        _pending[id] = waiting;
        await _client.Advanced.Routing.Send(Queue, request, new Dictionary<string, string> { [Headers.MessageId] = id });
        var reply = await waiting.Task.WaitAsync(TimeSpan.FromSeconds(timeoutSeconds));
        return Assert.IsType<TReply>(reply);
    }

    /// <summary>
    /// Polls until the condition holds (the settings file is reloaded a little after a write).
    /// </summary>
    public static async Task Eventually(Func<bool> condition, int timeoutSeconds = 10)
    {
        var until = DateTime.UtcNow.AddSeconds(timeoutSeconds);
        while (!condition())
        {
            Assert.True(DateTime.UtcNow < until, "condition not met in time");
            await Task.Delay(50);
        }
    }

    public async ValueTask DisposeAsync()
    {
        _activator.Dispose();
        await Host.StopAsync();
        Host.Dispose();
        Link.Dispose();
        Environment.SetEnvironmentVariable("KSEFLINK_DATA", null);
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }
}
