using System.Text.Json.Nodes;
using KSeF.Link.Stubs.LinkService;
using KSeF.Link.Tests.Agent;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging.Abstractions;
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

    private BusBridge _client = null!;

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

        daemon._client = new BusBridge(daemon.Services.GetRequiredService<InMemNetwork>(), $"client-{Guid.NewGuid():N}", NullLogger.Instance);
        return daemon;
    }

    /// <summary>
    /// Sends the request to the daemon's queue and waits (bounded) for its reply.
    /// </summary>
    public async Task<TReply> RequestAsync<TReply>(object request, int timeoutSeconds = 10)
        => Assert.IsType<TReply>(await _client.RequestAsync(Queue, request, TimeSpan.FromSeconds(timeoutSeconds)));

    public async ValueTask DisposeAsync()
    {
        _client.Dispose();
        await Host.StopAsync();
        Host.Dispose();
        Link.Dispose();
        Environment.SetEnvironmentVariable("KSEFLINK_DATA", null);
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }
}
