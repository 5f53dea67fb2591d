using KSeF.Link.Agent;
using KSeF.Link.Agent.Handlers;
using KSeF.Link.Agent.Options;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Rebus.Config;

internal sealed class HostingConfiguration
{
    /// <summary>
    /// The LiteDB file of the agent (results, sessions, the root scheduler's jobs).
    /// </summary>
    public const string LiteDBPath = "Quartz:dataSource:DefaultLiteDB:ConnectionString";

    /// <summary>
    /// The daemon's composition: settings sources, the agent, the bus and the background services.
    /// </summary>
    public static void Configure(HostApplicationBuilder builder)
    {
        builder.Configuration.Sources.Add(new EnvironmentConfigurationSource());
        var settingsPath = builder.Configuration[AppDataPaths.AppsettingsJsonPath] ??= AppDataPaths.DefaultSettingsPath();
        AppDataPaths.EnsureSettingsFile(settingsPath);
        builder.Configuration.AddJsonFile(settingsPath, optional: false, reloadOnChange: true);
        builder.Configuration[LiteDBPath] ??= Path.Combine(AppDataPaths.GetAppEnvironmentPath(), "KSeF.Link.db");

        // The agent: settings, LiteDB, schedulers (root "Initial" and one per KSeF identifier), callback client.
        builder.Services.AddKSeFLinkAgent(builder.Configuration);

        // One bus in the root container, on the agent's in-memory network, carrying the handlers.
        builder.Services.AddRebus((configurer, services) =>
        {
            services.GetRequiredService<ConfigureRebusConfigurer>().Configure(configurer);
            return configurer;
        });
        builder.Services.AutoRegisterHandlersFromAssemblyOf<BaseHandler>();

        // The daemon: XML processor settings, result publisher and webhooks, request handlers, watcher.
        builder.Services.AddDaemon(builder.Configuration);
    }
}
