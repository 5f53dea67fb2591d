/*
 * Starts an invoice query by setting its first page offset and handing the query to
 * QueryGetPageJob, which then pages through the results on its own. The job only prepares the
 * state and schedules the next step: it makes no API call itself.
 */
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Models.Jobs;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Quartz;

namespace KSeF.Link.Agent.Jobs.Invoice;

/// <summary>
/// Job for initializing invoice queries and managing pagination.
/// </summary>
public class QueryStartJob(ILogger<QueryStartJob> logger, IKSeFSessionManager sessionManager)
    : BaseAgentJob(logger, sessionManager), IAgentJob
{
    public static string Name => "QueryStart";
    public static string Group => "Invoice";
    public static JobKey Key => new(Name, Group);

    public static Type[] ParamTypes => [typeof(InvoiceQueryContext)];
    public static string[] ParamNames => ["Query"];

    public static JobDataMap Params(KSeFLinkContext context, params object[] parameters) => GetParams(0, context, ParamTypes, ParamNames, parameters);

    public override Task Execute(IJobExecutionContext jobContext) =>
        SafeTaskExecuteAsync(JobLifecycle.InvoiceQueryStart, jobContext, async details =>
        {
            // The query context is read by the single parameter name, and the link context by its
            // own key.
            var query = jobContext.Param<InvoiceQueryContext>(ParamNames[0]);
            var context = jobContext.Param<KSeFLinkContext>(KSeFLinkContext.Key);

            _logger.LogInformation($"Starting invoice query {query} with context {context}");

            // Page is filled from PageSkip only if the caller left it unset, so a PageSkip of 2
            // makes the first request use offset 2, which is saved as 3.json.
            query.PageContext.Page ??= query.PageContext.PageSkip;
            AddInfo(details, query, "Started");

            // The same query object, with its page now set, becomes the input of the first page
            // fetch.
            await jobContext.Scheduler.TriggerJob<QueryGetPageJob>(context, query);
        });

    /// <summary>
    /// Records the starting state. PageCount and NumberOfElements are still whatever the caller
    /// supplied, because the page job fills them in only from its first response.
    /// </summary>
    private void AddInfo(Details details, InvoiceQueryContext context, string status)
    {
        details.AddInfo($"{nameof(context.Query)}: ", status);
        details.AddInfo("NumberOfElements: ", context.PageContext.NumberOfElements);
        details.AddInfo("PageNumber: ", context.PageContext.Page + 1);
        details.AddInfo("PageCount: ", context.PageContext.PageCount);
        details.AddInfo("PageSkip: ", context.PageContext.PageSkip);
        details.AddInfo("PageSize: ", context.PageContext.PageSize);
        details.AddInfo("PageLimit: ", context.PageContext.PageLimit);
        foreach (var result in context.PageContext.PageResults)
        {
            details.AddFile(result.Key, result.Value);
        }
    }
}
