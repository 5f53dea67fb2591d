/*
 * Reports the final state of an invoice query from the InvoiceQueryContext passed in job data.
 * Execute logs the element count and hands the context to AddJobResult. That method records the
 * status, the paging figures and one file per page result in details.
 */
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Models.Jobs;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Quartz;

namespace KSeF.Link.Agent.Jobs.Invoice;

public class QueryDoneJob(ILogger<QueryDoneJob> logger, IKSeFSessionManager sessionManager) : BaseAgentJob(logger, sessionManager), IAgentJob
{
    #region JobKey

    public static string Name => c.fg(-548208378);

    public static string Group => c.fg(-548208247);

    public static JobKey Key => new(Name, Group);

    #endregion

    #region ParamDescriptor

    public static Type[] ParamTypes => [typeof(InvoiceQueryContext)];

    public static string[] ParamNames => [c.fg(-548200802)];

    public static JobDataMap Params(KSeFLinkContext context, params object?[] values) => GetParams(0, context, ParamTypes, ParamNames, values);

    #endregion

    public override Task Execute(IJobExecutionContext context)
        => SafeTaskExecuteAsync(JobLifecycle.InvoiceQueryDone, context, (details) => {
            var queryContext = context.Param<InvoiceQueryContext>(c.fg(-548200802));

            _logger.LogInformation(c.fg(-548200043), queryContext.PageContext.NumberOfElements);

            AddJobResult(details, queryContext, c.fg(-548201212));
            // The lambda awaits nothing, so it returns a completed task instead of being async.
            return Task.CompletedTask;
        });

    /// <summary>
    /// The status comes in as a parameter, and Execute passes the success value.
    /// </summary>
    private void AddJobResult(Details details, InvoiceQueryContext queryContext, string status)
    {
        details.AddInfo(c.fg(-548201646), status);
        details.AddInfo(c.fg(-548208362), queryContext.PageContext.NumberOfElements);
        // Page is reported plus one, so a Page of 0 appears as 1.
        details.AddInfo(c.fg(-548208351), queryContext.PageContext.Page + 1);
        details.AddInfo(c.fg(-548208332), queryContext.PageContext.PageCount);
        details.AddInfo(c.fg(-548208316), queryContext.PageContext.PageSkip);
        details.AddInfo(c.fg(-548208297), queryContext.PageContext.PageSize);
        details.AddInfo(c.fg(-548208282), queryContext.PageContext.PageLimit);

        // Each page result key becomes the file name for its value, and an empty PageResults adds
        // no files.
        foreach (var pageResult in queryContext.PageContext.PageResults)
        {
            details.AddFile(pageResult.Key, pageResult.Value);
        }
    }
}
