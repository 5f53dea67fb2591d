/*
 * Reports to the callback API that this agent is alive and which KSeF identifiers it serves.
 * Execute reads the Link credentials, and when they are present it builds the link details,
 * collects the identifier of every configured KSeF entry and sends both in one heartbeat call. If
 * Link credentials are missing, the call is skipped with only a debug log. Any exception is logged
 * and not rethrown, so a failed heartbeat does not fail the job.
 */
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Models;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Common.Models.Settings;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Quartz;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace KSeF.Link.Agent.Jobs.Main;

[DisallowConcurrentExecution]
public class HeartbeatJob : BaseAgentJob, IAgentJob, IAgentJobParams
{
    private readonly IOptionsSnapshot<Credentials> _credentials;
    private readonly IKSeFLinkCallbackClient _callbackClient;

    /// <summary>
    /// No session manager is passed to the base class, because this job works only with the
    /// callback client.
    /// </summary>
    public HeartbeatJob(ILogger<HeartbeatJob> logger, IOptionsSnapshot<Credentials> credentials, IKSeFLinkCallbackClient callbackClient) : base(logger, null)
    {
        _credentials = credentials;
        _callbackClient = callbackClient;
    }

    public static string Name => nameof(HeartbeatJob);
    public static string Group => nameof(Jobs.Main);
    public static JobKey Key => new(Name, Group);

    public static Type[] ParamTypes => [];
    public static string[] ParamNames => [];

    public static JobDataMap Params(KSeFLinkContext context, params object[] args) => 
        GetParams(0, context, ParamTypes, ParamNames, args);

    public async Task Execute(IJobExecutionContext context)
    {
        _logger.LogDebug("Heartbeat");
        try
        {
            var link = _credentials.Value.Link;
            _logger.LogDebug($"Link credentials: {(link != null ? "configured" : "missing")}");

            if (link != null)
            {
                LinkDetails linkDetails = link.GetLinkDetails();

                // Every configured KSeF entry contributes its identifier, duplicates included; an
                // empty list still sends a heartbeat.
                var tenants = _credentials.Value.KSeF.Select(k => k.Identifier).ToArray();

                var result = await _callbackClient.HeartbeatAsync(linkDetails, tenants);
                // A false result is only logged as a warning, and the heartbeat is not retried
                // here.
                if (result)
                    _logger.LogInformation("Callback API heartbeat sent for tenants: " + string.Join(", ", tenants));
                else
                    _logger.LogWarning("Callback API heartbeat failed");
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error occurred while sending heartbeat to Callback API");
        }
    }
}
