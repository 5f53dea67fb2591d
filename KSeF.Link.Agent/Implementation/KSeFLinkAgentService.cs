/*
 * Keeps the credential manager and the per-credential Quartz schedulers in step with the monitored
 * Credentials options for the lifetime of the host. The constructor subscribes to option changes,
 * and ExecuteAsync applies the current value once and then waits until stopping is requested. Each
 * change adds every listed KSeF credential and removes credentials whose identifiers are no longer
 * listed, along with their schedulers. If anything changed, HeartbeatJob is triggered in the
 * background on the root scheduler.
 */
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Jobs.Main;
using KSeF.Link.Common.Models.Settings;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Quartz;
using Quartz.Impl;

namespace KSeF.Link.Agent.Implementation;

/// <summary>
/// The KSeFLink agent service.
/// </summary>
public class KSeFLinkAgentService : BackgroundService
{
    private readonly ILogger<KSeFLinkAgentService> _logger;
    private readonly IOptionsMonitor<Credentials> _credentialsMonitor;
    private readonly IKSeFLinkCredentialManager _credentialManager;
    private readonly ISchedulerFactory _schedulerFactory;
    private readonly IDisposable? _credentialsChangeToken;

    /// <summary>
    /// Creates the agent service.
    /// </summary>
    /// <param name="logger">Instance of <see cref="ILogger"/> service.</param>
    /// <param name="credentialsMonitor">Instance of <see cref="IOptionsMonitor{Credentials}"/> service.</param>
    /// <param name="credentialManager">Instance of <see cref="IKSeFLinkCredentialManager"/> service.</param>
    /// <param name="schedulerFactory">Instance of <see cref="ISchedulerFactory"/> service.</param>
    public KSeFLinkAgentService(
        ILogger<KSeFLinkAgentService> logger,
        IOptionsMonitor<Credentials> credentialsMonitor,
        IKSeFLinkCredentialManager credentialManager,
        ISchedulerFactory schedulerFactory)
    {
        _logger = logger;
        _credentialsMonitor = credentialsMonitor;
        _credentialManager = credentialManager;
        _schedulerFactory = schedulerFactory;
        // The subscription covers changes made after startup; its token is kept so Dispose can
        // unsubscribe from the monitor.
        _credentialsChangeToken = credentialsMonitor.OnChange(OnCredentialsChanged);
    }

    ///<inheritdoc/>
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        _logger.LogDebug("Starting KSeFLinkAgentService...");

        // OnChange only reports later changes, so the configuration already loaded must be applied
        // once here.
        OnCredentialsChanged(_credentialsMonitor.CurrentValue);

        while (!stoppingToken.IsCancellationRequested)
        {
            // The loop only keeps the service running; all real work happens in the change
            // callback.
            await Task.Delay(5000, stoppingToken);
        }

        _logger.LogDebug("Stopping KSeFLinkAgentService...");
    }

    ///<inheritdoc/>
    public override void Dispose()
    {
        // OnChange is typed to return a nullable disposable, hence the null-conditional call.
        _credentialsChangeToken?.Dispose();

        base.Dispose();
    }

    private void OnCredentialsChanged(Credentials credentials)
    {
        _logger.LogDebug("Credentials configuration change detected...");

        // If either section is missing, nothing is added or removed, so existing credentials and
        // schedulers are left as they were.
        if ((credentials.KSeF == null) || credentials.Link == null)
        {
            return;
        }

        _logger.LogDebug("Update credentials...");

        var schedulersChanged = false;

        // schedule jobs for added credential
        foreach (var ksefCredential in credentials.KSeF)
        {
            // The flag is OR-accumulated, so one true result is enough; add results false, true,
            // false leave it true.
            schedulersChanged |= _credentialManager.AddCredentials(ksefCredential, credentials.Link);
        }

        // remove jobs for removed credential
        var removedIdentifiers = _credentialManager.Identifiers.Where(id =>
            !credentials.KSeF.Any(c => c.Identifier == id));
        foreach (var removedIdentifier in removedIdentifiers)
        {
            // A removal that reports a change also marks the schedulers as changed, the same way
            // additions do.
            schedulersChanged |= _credentialManager.RemoveCredentials(removedIdentifier);

            if (_schedulerFactory.GetScheduler(removedIdentifier) != null)
            {
                SchedulerRepository.Instance.Remove(removedIdentifier);
            }
        }

        if (schedulersChanged)
        {
            // Runs without being awaited so the change callback returns at once; a trigger failure
            // is only logged.
            Task.Run(async () =>
            {
                // Heartbeat is triggered only when the root scheduler exists and has
                // already started; before that, no trigger happens.
                if (await _schedulerFactory.GetScheduler(AgentConstants.RootSchedulerName) is { IsStarted: true } rootScheduler)
                {
                    try
                    {
                        await rootScheduler.TriggerJob<HeartbeatJob>();
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "Failed trigger HeartbeatJob.");
                    }
                }
            });
        }
    }
}
