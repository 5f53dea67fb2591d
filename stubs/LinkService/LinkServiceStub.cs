// Stands in for the Link service for local runs and tests: starts the service and the daemon it commands.
using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Messages;
using KSeF.Link.Abstraction.Link.Models;
using Result = KSeF.Link.ApiClient.Result;
using KSeF.Link.Common;
using KSeF.Link.Common.Implementation;
using KSeF.Link.Common.Models.Blob;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.Daemon.Models.Requests;
using Microsoft.Extensions.Hosting;
using Rebus.Transport.InMem;

namespace KSeF.Link.Stubs.LinkService;

/// <summary>
/// The Link service stand-in: a loopback web app (token refresh, uploads from the agent, result
/// blobs and files, the Link REST API, forwarding onto the bus) that hosts the daemon in-process
/// and shares its InMemNetwork. One at a time per process (the daemon reads KSEFLINK_DATA from the
/// process environment).
/// </summary>
public sealed partial class LinkServiceStub : IAsyncDisposable
{
    /// <summary>JSON of the HTTP side: camelCase, enums by name (numbers accepted), nulls left out.</summary>
    public static readonly JsonSerializerOptions Json = CreateJson();

    private long _sequence;
    private string? _formerData;

    private LinkServiceStub(LinkServiceOptions options, WebApplication app, LinkTokenIssuer tokens, string settingsPath)
    {
        Options = options;
        App = app;
        Tokens = tokens;
        SettingsPath = settingsPath;
        Logger = app.Services.GetRequiredService<ILoggerFactory>().CreateLogger("KSeF.Link.Stubs.LinkService");
    }

    public LinkServiceOptions Options { get; }

    /// <summary>The web app of the stand-in.</summary>
    public WebApplication App { get; }

    /// <summary>The address it listens on, ending with '/' (the real port when 0 was asked).</summary>
    public string BaseAddress { get; private set; } = "";

    /// <summary>The daemon's settings file.</summary>
    public string SettingsPath { get; }

    public LinkTokenIssuer Tokens { get; }

    /// <summary>The Link as it stands in the settings file at start.</summary>
    public LinkCredential Link { get; private set; } = null!;

    /// <summary>The Link identifier (LinkIdentifier claim): the daemon's and agent's queue.</summary>
    public string LinkIdentifier { get; private set; } = null!;

    /// <summary>Uploaded result blobs, files and heartbeats.</summary>
    public LinkStore Store { get; } = new();

    /// <summary>The in-process daemon (null with StartDaemon = false).</summary>
    public IHost? Daemon { get; private set; }

    public IServiceProvider? DaemonServices => Daemon?.Services;

    /// <summary>The daemon's InMemNetwork singleton.</summary>
    public InMemNetwork? Network { get; private set; }

    /// <summary>The stand-in's own bus on <see cref="Network"/>.</summary>
    public BusBridge? Bus { get; private set; }

    internal ILogger Logger { get; }

    /// <summary>
    /// The daemon's IPayload pair (Demo, as KSeFLinkCallbackClient sets it): wraps an invoice the
    /// way SendJob unwraps it, and unwraps what the callback client uploads.
    /// </summary>
    internal IPayload Payload { get; } = new KSeFLinkPayload().KsefLinkAes(KSeFEnvironment.Demo);

    public string BlobUrl(string id) => BaseAddress + "blobs/" + Uri.EscapeDataString(id);

    public string FileUrl(string fileId) => BaseAddress + "files/" + Uri.EscapeDataString(fileId);

    /// <summary>Starts the stand-in on <paramref name="url"/> (loopback; port 0 takes a free one) for the daemon settings file <paramref name="settingsPath"/>.</summary>
    public static Task<LinkServiceStub> StartAsync(string url, string settingsPath, Action<LinkServiceOptions>? configure = null, CancellationToken cancellationToken = default)
    {
        var options = new LinkServiceOptions { Url = url, SettingsPath = settingsPath };
        configure?.Invoke(options);
        return StartAsync(options, cancellationToken);
    }

    /// <summary>
    /// Starts the web app, makes sure the settings file holds a Link token (issuing one if not),
    /// starts the daemon (HostingConfiguration.Configure) pointed at this stand-in, and its own bus
    /// on the daemon's InMemNetwork.
    /// </summary>
    public static async Task<LinkServiceStub> StartAsync(LinkServiceOptions options, CancellationToken cancellationToken = default)
    {
        var url = new Uri(options.Url);
        if (!(url.IsLoopback && (url.Host == "localhost" || IPAddress.TryParse(url.Host, out _))))
        {
            throw new ArgumentException("The Link service stand-in listens on loopback only: " + options.Url);
        }
        // Without a data folder of its own, the daemon keeps its data beside the given settings file;
        // the process' former value comes back when the stand-in is disposed.
        var formerData = System.Environment.GetEnvironmentVariable("KSEFLINK_DATA");
        if (string.IsNullOrEmpty(options.DataPath) && !string.IsNullOrEmpty(options.SettingsPath))
        {
            options.DataPath = Path.GetDirectoryName(Path.GetFullPath(options.SettingsPath));
        }
        if (!string.IsNullOrEmpty(options.DataPath))
        {
            System.Environment.SetEnvironmentVariable("KSEFLINK_DATA", options.DataPath);
        }
        var settingsPath = Path.GetFullPath(options.SettingsPath ?? AppDataPaths.DefaultSettingsPath());

        var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions
        {
            Args = [],
            ApplicationName = typeof(LinkServiceStub).Assembly.GetName().Name,
        });
        builder.WebHost.UseUrls(options.Url);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        builder.Logging.AddFilter("Microsoft.Hosting", LogLevel.Warning);
        var app = builder.Build();

        var key = LinkTokenIssuer.LoadOrCreateKey(options.SigningKey, Path.Combine(Path.GetDirectoryName(settingsPath)!, "linkservice.key"));
        LinkServiceStub? stub = null;
        try
        {
            stub = new LinkServiceStub(options, app, new LinkTokenIssuer(key, options.Kid, options.TokenLifetime), settingsPath) { _formerData = formerData };
            stub.MapRoutes();
            await app.StartAsync(cancellationToken);
            var bound = app.Urls.First().TrimEnd('/') + "/";
            stub.BaseAddress = bound;

            stub.Link = stub.Tokens.EnsureLink(settingsPath, options, bound, out var issued);
            stub.LinkIdentifier = stub.Tokens.ReadClaims(stub.Link.Token)![LinkTokenIssuer.LinkIdentifier];
            stub.Logger.LogInformation("Link {Identifier} (NS {NS}) {How} in {Path}; listening on {Url}",
                stub.LinkIdentifier, stub.Link.NS, issued ? "issued" : "found", settingsPath, bound);

            if (options.StartDaemon)
            {
                await stub.StartDaemonAsync(cancellationToken);
            }
            return stub;
        }
        catch
        {
            try
            {
                await (stub is not null ? stub.DisposeAsync() : app.DisposeAsync());
            }
            catch (Exception e)
            {
                app.Logger.LogWarning("Cleaning up after a failed start: {Error}", e.Message);
            }
            System.Environment.SetEnvironmentVariable("KSEFLINK_DATA", formerData);
            throw;
        }
    }

    /// <summary>The settings the stand-in gives the daemon, so that it calls back here.</summary>
    public IDictionary<string, string?> DaemonSettings()
    {
        var settings = new Dictionary<string, string?>
        {
            [AppDataPaths.AppsettingsJsonPath] = SettingsPath,
            [LinkServiceSettings.CallbackUrl] = BaseAddress,
            [LinkServiceSettings.RefreshUrl] = BaseAddress,
        };
        foreach (var setting in Options.DaemonSettings)
        {
            settings[setting.Key] = setting.Value;
        }
        return settings;
    }

    private async Task StartDaemonAsync(CancellationToken cancellationToken)
    {
        var builder = Host.CreateApplicationBuilder();
        builder.Configuration.AddInMemoryCollection(DaemonSettings());
        HostingConfiguration.Configure(builder);
        Daemon = builder.Build();
        await Daemon.StartAsync(cancellationToken);

        Network = Daemon.Services.GetService<InMemNetwork>();
        if (Network is null)
        {
            Logger.LogWarning("The daemon registers no InMemNetwork: nothing can be sent to its bus");
            return;
        }
        Bus = new BusBridge(Network, "linkservice-" + Guid.NewGuid().ToString("N")[..8], Logger);
    }

    /// <summary>
    /// Sends a Link message one-way to the agent's queue. Fills Id (a new Guid), SN, NS and Secret
    /// when empty, sets the result blob to the operation's Created stage, and returns the result Id
    /// with the blob address.
    /// </summary>
    public async Task<Result> SendMessageAsync(MessageBase message)
    {
        var bus = Bus ?? throw new InvalidOperationException("The daemon's bus is not running");
        if (string.IsNullOrEmpty(message.Id))
        {
            message.Id = Guid.NewGuid().ToString();
        }
        if (string.IsNullOrEmpty(message.SN))
        {
            message.SN = Interlocked.Increment(ref _sequence).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        if (string.IsNullOrEmpty(message.NS))
        {
            message.NS = Link.NS;
        }
        if (string.IsNullOrEmpty(message.Secret))
        {
            message.Secret = Link.Secret;
        }
        if (Enum.TryParse<CallbackStatus>(message.GetType().Name.Replace("Message", "") + "_Created", out var created))
        {
            Store.SetBlob(message.Id, created, null);
        }
        await bus.SendAsync(LinkIdentifier, message);
        Logger.LogInformation("{Type} {Id} for {Identifier} sent to {Queue}", message.GetType().Name, message.Id, message.Identifier, LinkIdentifier);
        return new Result { Id = message.Id, BlobUrl = new Uri(BlobUrl(message.Id)) };
    }

    /// <summary>Sends a daemon request to the daemon's queue and waits (bounded) for its reply.</summary>
    public Task<object> RequestAsync(BaseRequest request, TimeSpan? timeout = null, CancellationToken cancellationToken = default)
    {
        var bus = Bus ?? throw new InvalidOperationException("The daemon's bus is not running");
        return bus.RequestAsync(LinkIdentifier, request, timeout ?? Options.ReplyTimeout, cancellationToken);
    }

    public async Task<TReply> RequestAsync<TReply>(BaseRequest request, TimeSpan? timeout = null, CancellationToken cancellationToken = default)
        => (TReply)await RequestAsync(request, timeout, cancellationToken);

    /// <summary>Waits until the web app or the daemon stops.</summary>
    public Task WaitForShutdownAsync()
        => Daemon is null
            ? App.WaitForShutdownAsync()
            : Task.WhenAny(App.WaitForShutdownAsync(), Daemon.WaitForShutdownAsync());

    public async ValueTask DisposeAsync()
    {
        // Requests in flight (a reply to CloseRequest among them) finish before the bus goes.
        await App.StopAsync();
        Bus?.Dispose();
        if (Daemon is not null)
        {
            try
            {
                await Daemon.StopAsync(TimeSpan.FromSeconds(10));
            }
            catch (Exception e) when (e is OperationCanceledException or ObjectDisposedException)
            {
            }
            Daemon.Dispose();
        }
        await App.DisposeAsync();
        System.Environment.SetEnvironmentVariable("KSEFLINK_DATA", _formerData);
    }

    private static JsonSerializerOptions CreateJson()
    {
        var options = new JsonSerializerOptions(JsonSerializerDefaults.Web)
        {
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        };
        options.Converters.Add(new JsonStringEnumConverter());
        return options;
    }
}

/// <summary>
/// Names of the daemon settings the stand-in sets to its own address. The XML folders' Link REST
/// API client takes its address from the token (LinkIssuer).
/// </summary>
public static class LinkServiceSettings
{
    /// <summary>Base address of KSeFLinkCallbackClient (uploads).</summary>
    public const string CallbackUrl = "CallbackUrl";

    /// <summary>Base address RefreshTokenJob posts <c>auth/refresh</c> to.</summary>
    public const string RefreshUrl = "RefreshTokenUrl";
}
