using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Common;
using KSeF.Link.Daemon.Models.Responses;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Rebus.Config;

/// <summary>
/// The daemon's own services: the XML processor settings, the result publisher with its webhook
/// notifier, the bus holder the request handlers reply through, the handlers and the credentials
/// watcher.
/// </summary>
internal static class DaemonServices
{
    /// <summary>
    /// Section of the settings file holding the XML processor settings.
    /// </summary>
    public const string XmlProcessorSection = nameof(XmlProcessor);

    public static void AddDaemon(this IServiceCollection services, IConfiguration configuration)
    {
        services.ConfigureWritable<XmlProcessor>(XmlProcessorSection, configuration);
        services.AddOptions<XmlProcessor>().BindConfiguration(XmlProcessorSection);

        services.AddHttpClient<ICallbackNotifier, FileContentFetcher>();

        services.AddSingleton<ResultPublisher>();
        services.AddSingleton<IBusResultPublisher>(provider => provider.GetRequiredService<ResultPublisher>());
        services.AddSingleton<IKSeFLinkResultPublisher>(provider => provider.GetRequiredService<ResultPublisher>());

        services.AddSingleton<AbstractHandler, BusResultPublisher>();

        services.AddHostedService<CredentialsWatcherService>();
        services.AddHostedService<XmlProcessingWorker>();

        services.AutoRegisterHandlersFromAssemblyOf<PingRequestHandler>();
    }
}
