/*
 * Hides or shows one invoice in KSeF as a Quartz job and reports the resulting visibility state.
 * Execute reads the Hide flag, the invoice number, an optional reason and the link context from
 * the job data, then gets an invoice-write session token. It calls the hide or show operation
 * chosen by the flag and copies the fields of the returned visibility record into the callback
 * result.
 */
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Models.Jobs;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Quartz;
using System;
using System.Threading.Tasks;

namespace KSeF.Link.Agent.Jobs.Invoice;

public class VisibilityJob : BaseAgentJob, IAgentJob, IAgentJobParams
{
    public VisibilityJob(ILogger<VisibilityJob> logger, IKSeFSessionManager sessionManager) : base(logger, sessionManager)
    {
    }

    public static string Name => nameof(VisibilityJob);
    public static string Group => nameof(Jobs.Invoice);
    public static JobKey Key => new(Name, Group);
    /// <summary>
    /// There are three parallel entries: Hide is a bool, and Number and Reason are strings. Execute
    /// reads each one back by these names, so the names here and in the Param calls must stay in
    /// step.
    /// </summary>
    public static Type[] ParamTypes => [typeof(bool), typeof(string), typeof(string)];
    public static string[] ParamNames => ["Hide", "Number", "Reason"];

    public static JobDataMap Params(KSeFLinkContext context, params object[] args) => GetParams(0, context, ParamTypes, ParamNames, args);

    public Task Execute(IJobExecutionContext context)
    {
        return SafeTaskExecuteAsync(JobLifecycle.InvoiceVisibility, context, async (result) =>
        {
            var hide = context.Param<bool>("Hide");
            var number = context.Param<string>("Number");
            // Reason is read as nullable and passed unchanged to whichever operation runs.
            var reason = context.Param<string?>("Reason");
            var linkContext = context.Param<KSeFLinkContext>(AgentConstants.JobParams.KSeFLinkContext);
            _logger.LogInformation($"Processing visibility update for invoice: Hide={hide}, Number={number}, Reason={reason}, Context={linkContext}");
            
            // Operace skryti/zobrazeni
            var session = await _sessionManager.GetSessionTokenAsync(Role.InvoiceWrite);
            // When Hide is true, InvoiceHideAsync is called, and when it is false,
            // InvoiceShowAsync is called. Both take the same session, reason and number and are
            // assigned to one variable, so the callback fields below are filled from the same
            // response type either way.
            var visibility = hide ? await _sessionManager.KsefClient.InvoiceHideAsync(session, reason, number) : await _sessionManager.KsefClient.InvoiceShowAsync(session, reason, number);

            result.AddInfo(CALLBACK_PROPERTY_JOB_TYPE, JOB_TYPE_NORMAL);
            result.AddInfo("Reason", visibility.KsefReferenceNumber!);
            result.AddInfo(CALLBACK_PROPERTY_SESSION_REF, session.ReferenceNumber);
            // The cancel and hide details are copied exactly as the service returns them.
            result.AddInfo("InvoiceCanceled", visibility.Canceled);
            result.AddInfo("InvoiceHided", visibility.HidingReason);
            result.AddInfo("InvoiceHidedTimestamp", visibility.HidingTimestamp);
            result.AddInfo("InvoiceCanceledReason", visibility.CancelationReason);
            result.AddInfo("InvoiceCanceledTimestamp", visibility.CancelationTimestamp);
        });
    }
}
