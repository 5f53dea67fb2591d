/*
 * Answers a bus request with the XML processor settings. Each folder path left null is filled with
 * a default, built from the application environment folder, the daemon root folder and the folder
 * for that stage, before the settings are sent back to the requester.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using KSeF.Link.Daemon.Models;
using KSeF.Link.Daemon.Models.Requests;
using KSeF.Link.Daemon.Models.Responses;
using Rebus.Handlers;

/// <summary>
/// Handles the <see cref="GetXmlProcessorRequest"/>
/// </summary>
/// <param name="logger">Logger</param>
/// <param name="bus">Bus</param>
/// <param name="xmlProcessorOptions">Xml processor Settings</param>
public sealed class GetXmlProcessorHandler(ILogger<GetXmlProcessorHandler> logger, AbstractHandler bus, IOptionsSnapshot<XmlProcessor> xmlProcessorOptions) : IHandleMessages<GetXmlProcessorRequest>
{
    private readonly ILogger<GetXmlProcessorHandler> _logger = logger;
    private readonly AbstractHandler _bus = bus;
    private readonly IOptionsSnapshot<XmlProcessor> _xmlProcessorSettings = xmlProcessorOptions;

    /// <summary>
    /// Handling <see cref="GetXmlProcessorRequest"/>
    /// </summary>
    /// <returns>
    /// <see cref="XmlProcessor"/>
    /// </returns>
    public async Task Handle(GetXmlProcessorRequest message)
    {
        _logger.LogInformation($"Bus {_bus.GetBus()} - on request");
        // IOptionsSnapshot gives one settings instance per scope. The assignments below change
        // only that in-memory object and do not change the stored configuration.
        var response = _xmlProcessorSettings.Value;
        // Only a null path gets a default; an empty string is sent back as it is. For example, a
        // null DropPath becomes Path.Combine(environment path, DaemonFolders.ROOT,
        // DaemonFolders.DROP).
        response.DropPath = response.DropPath ?? Path.Combine(AppDataPaths.GetAppEnvironmentPath(), DaemonFolders.ROOT, DaemonFolders.DROP);
        response.ProcessingPath = response.ProcessingPath ?? Path.Combine(AppDataPaths.GetAppEnvironmentPath(), DaemonFolders.ROOT, DaemonFolders.PROCESSING);
        response.SentPath = response.SentPath ?? Path.Combine(AppDataPaths.GetAppEnvironmentPath(), DaemonFolders.ROOT, DaemonFolders.SENT);
        response.ErrorPath = response.ErrorPath ?? Path.Combine(AppDataPaths.GetAppEnvironmentPath(), DaemonFolders.ROOT, DaemonFolders.ERROR);
        response.RetrievePath = response.RetrievePath ?? Path.Combine(AppDataPaths.GetAppEnvironmentPath(), DaemonFolders.ROOT, DaemonFolders.RETRIEVE);
        // The reply goes back to the sender of the request and carries the whole settings object,
        // including the defaults filled in above.
        await _bus.GetBus().Reply(response);
    }
}
