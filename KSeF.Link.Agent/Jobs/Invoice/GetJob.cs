/*
 * Downloads one invoice by its KSeF reference number and hands its content to the callback client
 * as a file. It gets an InvoiceRead session token, fetches the invoice and records status,
 * reference number and session reference in details. It then uploads the bytes decoded as UTF-8
 * text and attaches the returned file to details.
 */
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Exceptions;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Models.Jobs;
using KSeF.Link.Common;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Quartz;

namespace KSeF.Link.Agent.Jobs.Invoice;

public class GetJob(ILogger<GetJob> logger, IKSeFSessionManager sessionManager, IKSeFLinkCallbackClient callbackClient) : BaseAgentJob(logger, sessionManager), IAgentJob
{
    private readonly IKSeFLinkCallbackClient _callback = callbackClient;

    #region JobKey

    public static string Name => c.fg(-548208156);

    public static string Group => c.fg(-548208247);

    public static JobKey Key => new(Name, Group);

    #endregion

    #region ParamDescriptor

    public static Type[] ParamTypes => [typeof(string)];

    public static string[] ParamNames => [c.fg(-548208562)];

    public static JobDataMap Params(KSeFLinkContext context, params object?[] values) => GetParams(0, context, ParamTypes, ParamNames, values);

    #endregion

    public override Task Execute(IJobExecutionContext context)
        => SafeTaskExecuteAsync(JobLifecycle.InvoiceGet, context, async (details) => {
            // Read under the same key string that CheckStatusJob uses when it records the KSeF
            // reference number from a status response.
            var ksefReferenceNumber = context.Param<string>(c.fg(-548208562));
            var linkContext = context.Param<KSeFLinkContext>(c.fg(-548201607));

            _logger.LogInformation($"{c.fg(-548208229)}{ksefReferenceNumber}{c.fg(-548201201)}{linkContext}");

            // Downloading uses the InvoiceRead role session, unlike status checks which use
            // InvoiceWrite.
            var session = await _sessionManager.GetSessionTokenAsync(Role.InvoiceRead);
            var response = await _sessionManager.KsefClient.InvoiceGetAsync(session, ksefReferenceNumber);

            // Any code other than 200 fails the run with a parameterless RetryException before
            // anything is recorded or uploaded.
            if (response.ProcessingCode is not 200)
            {
                throw new RetryException();
            }

            details.AddInfo(c.fg(-548201646), c.fg(-548201212));
            details.AddInfo(c.fg(-548208562), ksefReferenceNumber);
            details.AddInfo(c.fg(-548201124), session.ReferenceNumber);

            // The file name and the third upload argument are fixed strings, and the same name is
            // used when adding the returned file to details.
            var file = await _callback.FileAsync(c.fg(-548208202), response.OctetStream.FromUtf8Bytes(), c.fg(-548208181), linkContext);
            
            details.AddFile(c.fg(-548208202), file);
        });
}
