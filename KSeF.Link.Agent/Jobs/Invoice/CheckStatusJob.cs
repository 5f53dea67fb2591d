/*
 * Checks the processing status of one submitted invoice and fails the run with a RetryException
 * until KSeF returns a final code. It gets an InvoiceWrite session token and asks the KSeF client
 * for the invoice status. Only when the code is final does it record the status, codes, invoice
 * numbers, acquisition timestamp and session reference in details.
 */
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Exceptions;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Models.Jobs;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Quartz;
using Quartz.Util;

namespace KSeF.Link.Agent.Jobs.Invoice;

public class CheckStatusJob(ILogger<CheckStatusJob> logger, IKSeFSessionManager sessionManager) : BaseAgentJob(logger, sessionManager), IAgentJob
{
    #region JobKey

    public static string Name => c.fg(-548208517);

    public static string Group => c.fg(-548208247);

    public static JobKey Key => new(Name, Group);

    #endregion

    #region ParamDescriptor

    public static Type[] ParamTypes => [typeof(string)];

    public static string[] ParamNames => [c.fg(-548201193)];

    public static JobDataMap Params(KSeFLinkContext context, params object?[] values) => GetParams(0, context, ParamTypes, ParamNames, values);

    #endregion

    /// <summary>
    /// Codes treated as final: both 200 and 430 stop the retries, and they are reported below with
    /// different statuses.
    /// </summary>
    private static int[] INVOICE_DONE_PROCESSING_CODES = [200, 430];

    public override Task Execute(IJobExecutionContext context)
        => SafeTaskExecuteAsync(JobLifecycle.InvoiceCheckStatus, context, async (details) => {
            var referenceNumber = context.Param<string>(c.fg(-548201193));

            var linkContext = context.Param<KSeFLinkContext>(c.fg(-548201607));

            _logger.LogInformation($"{c.fg(-548200675)}{referenceNumber}{c.fg(-548201201)}{linkContext}");

            var session = await _sessionManager.GetSessionTokenAsync(Role.InvoiceWrite);
            var response = await _sessionManager.KsefClient.InvoiceStatusAsync(session, referenceNumber);

            if (!INVOICE_DONE_PROCESSING_CODES.Any(x => x == response.ProcessingCode))
            {
                // The attempt count comes from the merged job data under a key not in ParamNames.
                // If reading or converting it throws, a warning is logged and attempt stays 1.
                int attempt = 1;
                try
                {
                    attempt = Convert.ToInt32(context.MergedJobDataMap[c.fg(-548204252)]);
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, c.fg(-548200625) + referenceNumber);
                }

                _logger.LogWarning($"{c.fg(-548200586)}{referenceNumber}{c.fg(-548208436)}{attempt}" +
                        $"{c.fg(-548208420)}{response.ProcessingCode}{c.fg(-548208411)}{response.ProcessingDescription}");

                // Attempts 3 to 59 pass 30 * 60 = 1800 to RetryException, while attempts 1, 2 and
                // 60 or more use its parameterless form. For example, attempt 2 gives the default,
                // attempt 3 gives 1800, and attempt 60 gives the default again.
                if (attempt >= 3 && attempt < 60)
                {
                    throw new RetryException(30 * 60);
                }
                else
                {
                    throw new RetryException();
                }
            }

            // 200 gets the same status value the other jobs record on success, and 430, the only
            // other final code, gets its own.
            details.AddInfo(c.fg(-548201646), response.ProcessingCode == 200 ? c.fg(-548201212) : c.fg(-548208635));
            details.AddInfo(c.fg(-548201193), referenceNumber);
            details.AddInfo(c.fg(-548208615), response.ProcessingCode);
            details.AddInfo(c.fg(-548201160), response.ProcessingDescription);
            // InvoiceStatus may be null, in which case these three entries are added with null
            // values.
            details.AddInfo(c.fg(-548208606), response.InvoiceStatus?.InvoiceNumber);
            details.AddInfo(c.fg(-548208562), response.InvoiceStatus?.KsefReferenceNumber);
            details.AddInfo(c.fg(-548208556), response.InvoiceStatus?.AcquisitionTimestamp);
            details.AddInfo(c.fg(-548201124), session.ReferenceNumber);
        });
}
