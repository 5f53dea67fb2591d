using System.Collections.Concurrent;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Common;
using KSeF.Link.Common.Models.Settings;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Rebus.Activation;
using Rebus.Bus;
using Rebus.Config;
using Rebus.Messages;
using Rebus.Transport.InMem;

namespace KSeF.Link.Tests.Daemon;

/// <summary>
/// The daemon in-process on its own settings file and data folder, with a client bus on the same
/// InMemNetwork that sends requests and waits for their replies.
/// </summary>
internal sealed class DaemonHost : IAsyncDisposable
{
    public const string Queue = "daemon";

    private readonly ConcurrentDictionary<string, TaskCompletionSource<object>> _pending = new();
    private readonly BuiltinHandlerActivator _activator = new();
    private IBus _client = null!;

    public string Folder { get; } = Directory.CreateTempSubdirectory("ksef-daemon-").FullName;
    public string SettingsPath => Path.Combine(Folder, "appsettings.json");
    public IHost Host { get; private set; } = null!;
    public IServiceProvider Services => Host.Services;

    public static async Task<DaemonHost> StartAsync(string settingsJson = "{}")
    {
        var daemon = new DaemonHost();
        File.WriteAllText(daemon.SettingsPath, settingsJson);

        var builder = Microsoft.Extensions.Hosting.Host.CreateApplicationBuilder(new HostApplicationBuilderSettings
        {
            ContentRootPath = daemon.Folder,
            DisableDefaults = true
        });
        builder.Configuration[AppDataPaths.AppsettingsJsonPath] = daemon.SettingsPath;
        builder.Configuration["Quartz:dataSource:DefaultLiteDB:ConnectionString"] = Path.Combine(daemon.Folder, "daemon.db");
        HostingConfiguration.Configure(builder);

        // Until the composition has the agent and the bus: the settings, the database and the bus
        // the daemon's handlers need.
        var network = new InMemNetwork();
        var services = builder.Services;
        services.ConfigureWritable<Credentials>(CommonConstants.KsefLink_CredentialStoragePath, builder.Configuration);
        services.ConfigureWritable<Webhooks>(CommonConstants.KsefLink_WebhookStoragePath, builder.Configuration);
        services.AddOptions<Credentials>().BindConfiguration(CommonConstants.KsefLink_CredentialStoragePath);
        services.AddOptions<Webhooks>().BindConfiguration(CommonConstants.KsefLink_WebhookStoragePath);
        services.AddSingleton<IKSeFLinkDbContext, MemoryDbContext>();
        services.AddSingleton(network);
        services.AddRebus(c => c.Transport(t => t.UseInMemoryTransport(network, Queue)));
        services.AddDaemon(builder.Configuration);

        daemon.Host = builder.Build();
        await daemon.Host.StartAsync();

        daemon._activator.Handle<object>(async (_, context, reply) =>
        {
            if (context.Headers.TryGetValue(Headers.InReplyTo, out var id) && daemon._pending.TryRemove(id, out var waiting))
                waiting.TrySetResult(reply);
            await Task.CompletedTask;
        });
        daemon._client = Configure.With(daemon._activator)
            .Transport(t => t.UseInMemoryTransport(network, $"client-{Guid.NewGuid():N}"))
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
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }
}
