/*
 * Sends one invoice to KSeF as a Quartz job and then schedules a check of its status. Execute
 * reads the Id, the wrapped payload and the link context from the job data, unwraps the payload
 * into invoice XML, gets an invoice-write session token and submits the XML. The element reference
 * number that comes back is added to the callback result and becomes the argument of a delayed
 * CheckStatusJob.
 */
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Models.Jobs;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Quartz;
using System;
using System.Threading.Tasks;

namespace KSeF.Link.Agent.Jobs.Invoice;

/// <summary>
/// Quartz runs at most one execution of this job key at a time, so queued sends for the same key
/// are handled one after another.
/// </summary>
[DisallowConcurrentExecution]
public class SendJob : BaseAgentJob, IAgentJob, IAgentJobParams
{
    private readonly IPayload _payload;
    private readonly IConfiguration _configuration;

    public SendJob(ILogger<SendJob> logger, IKSeFSessionManager sessionManager, IPayload payload, IConfiguration configuration) : base(logger, sessionManager)
    {
        _payload = payload;
        _configuration = configuration;
    }

    public static string Name => nameof(SendJob);
    public static string Group => nameof(Jobs.Invoice);
    public static JobKey Key => new(Name, Group);

    /// <summary>
    /// ParamTypes and ParamNames are parallel arrays, so entry i of one describes entry i of the
    /// other; Execute reads the values back by these same names, so a rename here must match the
    /// Param calls below.
    /// </summary>
    public static Type[] ParamTypes => [typeof(string), typeof(string)];
    public static string[] ParamNames => ["Id", "Payload"];

    public static JobDataMap Params(KSeFLinkContext context, params object[] args) => GetParams(0, context, ParamTypes, ParamNames, args);

    public Task Execute(IJobExecutionContext context)
    {
        return SafeTaskExecuteAsync(JobLifecycle.InvoiceSend, context, async (result) =>
        {
            string id = context.Param<string>("Id");
            string payload = context.Param<string>("Payload");
            KSeFLinkContext linkContext = context.Param<KSeFLinkContext>(AgentConstants.JobParams.KSeFLinkContext);
            _logger.LogInformation($"Sending invoice payload: Id={id}, PayloadLength={payload.Length}, Context={linkContext}");

            string xml = _payload.Unwrap(payload);

            _logger.LogDebug("Unwrapped XML for invoice: " + xml);

            // The token is requested with the InvoiceWrite role, and its reference number is later
            // reported in the callback next to the invoice reference.
            var session = await _sessionManager.GetSessionTokenAsync(Role.InvoiceWrite);
            var response = await _sessionManager.KsefClient.InvoiceSendAsync(session, xml);
            _logger.LogDebug("KSeF API call completed: ElementReferenceNumber=" + response.ElementReferenceNumber);
            result.AddInfo(CALLBACK_PROPERTY_JOB_TYPE, JOB_TYPE_NORMAL);
            result.AddInfo("InvoiceReference", response.ElementReferenceNumber);
            result.AddInfo(CALLBACK_PROPERTY_SESSION_REF, session.ReferenceNumber);
            
            // Reads the delay in seconds from the DelayCheckStatus setting, or uses 5 when the
            // setting is absent. With 5, CheckStatusJob is triggered at the current UTC time plus
            // 5 seconds and gets the element reference number from the send.
            int delayCheckStatus = _configuration.GetValue("DelayCheckStatus", 5);
            await context.Scheduler.TriggerJob<CheckStatusJob>(DateTimeOffset.UtcNow.AddSeconds(delayCheckStatus), linkContext, response.ElementReferenceNumber);
        });
    }
}
