/*
 * Polls the credentials status of one reference number and schedules itself again while no final
 * answer has come. Execute reads the reference number, attempt count and link context from the job
 * data. It gets a credentials-manage session token and queries the KSeF client, then records the
 * outcome in details.
 */
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Models.Jobs;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Quartz;

namespace KSeF.Link.Agent.Jobs.Credential;

public class StatusJob(ILogger<StatusJob> logger, IKSeFSessionManager sessionManager) : BaseAgentJob(logger, sessionManager), IAgentJob
{
    #region JobKey

    public static string Name => c.fg(-548201646);

    public static string Group => c.fg(-548201103);

    public static JobKey Key => new(Name, Group);

    #endregion

    #region ParamDescriptor

    /// <summary>
    /// Index for index with ParamNames: a string reference number and an int attempt count, the
    /// same two keys Execute reads back.
    /// </summary>
    public static Type[] ParamTypes => [typeof(string), typeof(int)];

    public static string[] ParamNames => [c.fg(-548201193), c.fg(-548200551)];

    public static JobDataMap Params(KSeFLinkContext context, params object?[] values) => GetParams(0, context, ParamTypes, ParamNames, values);

    #endregion

    public override Task Execute(IJobExecutionContext context)
        => SafeTaskExecuteAsync(JobLifecycle.CredentialsStatus, context, async (details) => {
            var referenceNumber = context.Param<string>(c.fg(-548201193));
            var attempt = context.Param<int>(c.fg(-548200551));
            // The link context is read under a key not in ParamNames, and it is passed on
            // unchanged when the job reschedules itself.
            var linkContext = context.Param<KSeFLinkContext>(c.fg(-548201607));

            _logger.LogInformation($"{c.fg(-548200544)}{referenceNumber}{c.fg(-548200476)}{attempt}{c.fg(-548201201)}{linkContext}");

            var session = await _sessionManager.GetSessionTokenAsync(Role.CredentialsManage);
            var response = await _sessionManager.KsefClient.CredentialsStatusAsync(session, referenceNumber);

            // Codes 200 and 410 each end polling with their own status, and any other code counts
            // as still pending.
            if (response.ProcessingCode is 200)
            {
                details.AddInfo(c.fg(-548201646), c.fg(-548201212));
            }
            else if (response.ProcessingCode is 410)
            {
                details.AddInfo(c.fg(-548201646), c.fg(-548201452));
            }
            else if (attempt < 10)
            {
                // Pending with attempt below 10: a new run of this job is queued 5 seconds from
                // now with attempt + 1. So attempt 9 schedules attempt 10, and a run with attempt
                // 10 or more falls to the last branch.
                details.AddInfo(c.fg(-548201646), c.fg(-548201465));
                await AgentExtensions.TriggerJob<StatusJob>(context.Scheduler, DateTimeOffset.UtcNow.AddSeconds(5),
                    linkContext, referenceNumber, attempt + 1);
            }
            else
            {
                // Still pending past the limit: a final status is recorded and nothing more is
                // scheduled.
                details.AddInfo(c.fg(-548201646), c.fg(-548200693));
            }
            
            details.AddInfo(c.fg(-548200551), attempt);
            details.AddInfo(c.fg(-548201193), referenceNumber);
            details.AddInfo(c.fg(-548201160), response.ProcessingDescription);
            details.AddInfo(c.fg(-548201124), session.ReferenceNumber);
        });
}
