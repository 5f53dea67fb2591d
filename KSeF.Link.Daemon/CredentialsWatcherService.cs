/*
 * Background service that logs the assembly version at startup and then takes one of two paths.
 * When AppDataPaths.AppSettingsFilesExists returns true, it fills in missing credential defaults
 * through the writable options. Otherwise it resolves the link handler and the bus result
 * publisher from the service provider into fields. Either way it then idles in a delay loop until
 * the host stops it.
 */
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Common.Models.Settings;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Reflection;

internal sealed class CredentialsWatcherService : BackgroundService
{
    private readonly ILogger<CredentialsWatcherService> _logger;
    private readonly IConfiguration _configuration;
    private readonly IServiceProvider _serviceProvider;
    private readonly IOptionsMonitor<Credentials> _credentials;
    private readonly IWritableOptions<Credentials> _writableCredentials;

    /// <summary>
    /// Stays null unless ExecuteAsync takes the branch with no settings file.
    /// </summary>
    private AbstractHandler? _linkContext;
    private IBusResultPublisher? _resultPublisher;

    public CredentialsWatcherService(ILogger<CredentialsWatcherService> logger,
        IConfiguration configuration, IServiceProvider serviceProvider,
        IOptionsMonitor<Credentials> credentials, IWritableOptions<Credentials> writableCredentials)
    {
        _logger = logger;
        _configuration = configuration;
        _serviceProvider = serviceProvider;
        _credentials = credentials;
        _writableCredentials = writableCredentials;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        _logger.LogInformation($"{Assembly.GetExecutingAssembly().GetName().Version}");

        if (AppDataPaths.AppSettingsFilesExists(_configuration))
        {
            _writableCredentials.Update(credentials =>
            {
                // The ??= keeps an existing token. A new token is five GUIDs joined by hyphens: 5
                // × 36 + 4 = 184 characters.
                credentials.Link ??= new LinkCredential
                {
                    Token = $"{Guid.NewGuid()}-{Guid.NewGuid()}-{Guid.NewGuid()}-{Guid.NewGuid()}-{Guid.NewGuid()}"
                };
                // Guarantees an empty KSeF list rather than null for later readers.
                credentials.KSeF ??= [];
            });
        }
        else
        {
            _linkContext = _serviceProvider.GetRequiredService<AbstractHandler>();
            _resultPublisher = _serviceProvider.GetRequiredService<IBusResultPublisher>();
        }

        while (!stoppingToken.IsCancellationRequested)
        {
            // Task.Delay throws when the token is cancelled mid-wait, so the debug log below runs
            // only if cancellation is seen between delays.
            await Task.Delay(5000, stoppingToken);
        }

        _logger.LogDebug($"{nameof(CredentialsWatcherService.ExecuteAsync)} was cancelled");
    }
}
