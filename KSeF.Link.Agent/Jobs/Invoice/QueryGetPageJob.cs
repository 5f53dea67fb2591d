/*
 * Fetches one page of invoice query results from the KSeF API, stores that page as a JSON file
 * through the callback client, and then schedules either itself for the following page or
 * QueryDoneJob to finish. All paging state lives in the query's PageContext, which each run
 * changes and passes on to the next job, so the page index, the totals and the list of stored
 * files carry over between runs. The page count is worked out once, from the first response, and
 * later runs reuse it.
 */
using System.Text.Json;
using JsonSerializerOptions = System.Text.Json.JsonSerializerOptions;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Invoice;
using KSeF.Link.Abstraction.KSeF.Models.Requests;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Models.Jobs;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Quartz;

namespace KSeF.Link.Agent.Jobs.Invoice;

/// <summary>
/// Job for fetching a page of invoice query results from KSeF API
/// </summary>
public class QueryGetPageJob(ILogger<QueryGetPageJob> logger, IKSeFSessionManager sessionManager, IKSeFLinkCallbackClient linkClient, IOptions<JsonSerializerOptions> jsonOptions)
    : BaseAgentJob(logger, sessionManager), IAgentJob
{
    private readonly IKSeFLinkCallbackClient _linkClient = linkClient;
    private readonly IOptions<JsonSerializerOptions> _jsonOptions = jsonOptions;

    public static string Name => "QueryGetPage";
    public static string Group => "Invoice";
    public static JobKey Key => new(Name, Group);

    /// <summary>
    /// ParamTypes and ParamNames are parallel arrays, and Execute reads the query back by
    /// ParamNames[0].
    /// </summary>
    public static Type[] ParamTypes => [typeof(InvoiceQueryContext)];
    public static string[] ParamNames => ["Query"];

    public static JobDataMap Params(KSeFLinkContext context, params object[] parameters) => GetParams(0, context, ParamTypes, ParamNames, parameters);

    public override Task Execute(IJobExecutionContext jobContext) =>
        SafeTaskExecuteAsync(JobLifecycle.InvoiceQueryPage, jobContext, async details =>
        {
            // Page must already be set, normally by QueryStartJob, because it is dereferenced with
            // ! when the request is built.
            var query = jobContext.Param<InvoiceQueryContext>(ParamNames[0]);
            var context = jobContext.Param<KSeFLinkContext>(KSeFLinkContext.Key);

            _logger.LogInformation($"Executing invoice query {query} with context {context}");

            var invoiceQueryParams = GetQueryParams(query);

            // The session token's ReferenceNumber is also written to the job details at the end of
            // the run.
            var sessionToken = await _sessionManager.GetSessionTokenAsync(Role.InvoiceRead);

            var invoiceQueryResponse = await _sessionManager.KsefClient.InvoiceQueryAsync(sessionToken,
                    new InvoiceQueryRequests()
                    {
                        Query = query.Query,
                        QueryParams = invoiceQueryParams,
                        PageSize = query.PageContext.PageSize,
                        PageOffset = query.PageContext.Page!.Value
                    });

            // Update NumberOfElements and PageCount
            query.PageContext.NumberOfElements ??= invoiceQueryResponse.NumberOfElements;

            // PageSize is clamped to 10..100 before dividing, so the page count follows the
            // clamped value: 250 elements with PageSize 0 give ceil(250/10) = 25 pages, and with
            // PageSize 30 they give ceil(250/30) = 9 pages.
            if (query.PageContext.PageCount == null)
            {
                double pageSize = query.PageContext.PageSize;
                if (pageSize < 10) pageSize = 10;
                if (pageSize > 100) pageSize = 100;
                query.PageContext.PageCount =
                    (int)Math.Ceiling(invoiceQueryResponse.NumberOfElements /
                                      pageSize);
            }

            // Store results in payload file
            if (query.PageContext.Page < query.PageContext.PageCount)
            {
                // Only the InvoiceHeaderList is serialized, and the file name is the one-based
                // page number, so offset 0 is stored as 1.json.
                var file = await _linkClient.FileAsync($"{query.PageContext.Page + 1}.json",
                    JsonSerializer.Serialize(invoiceQueryResponse.InvoiceHeaderList, _jsonOptions.Value), "application/json", context);
                // TryAdd keeps an entry that already exists under the same file name instead of
                // replacing it.
                query.PageContext.PageResults.TryAdd($"{query.PageContext.Page + 1}.json", file);
            }

            // Determine whether to process next page or finalize if enough records are fetched
            if ((query.PageContext.PageLimit <= 0 || query.PageContext.PageResults.Count < query.PageContext.PageLimit)
                && (query.PageContext.Page + 1) < query.PageContext.PageCount)
            {
                // Page is advanced before the trigger, so the next run requests the following
                // offset. With PageSkip 2, PageLimit 3 and 10 pages, files 3.json, 4.json and
                // 5.json are stored, and then QueryDoneJob runs. A PageLimit of 0 or less means
                // there is no limit.
                query.PageContext.Page = query.PageContext.Page + 1;
                await jobContext.Scheduler.TriggerJob<QueryGetPageJob>(context, query);
            }
            else
            {
                await jobContext.Scheduler.TriggerJob<QueryDoneJob>(context, query);
            }

            // The details describe the page that was just fetched, but Page may already have moved
            // on, so PageNumber can show the next page.
            AddInfo(details, query, "Processing");
            details.AddInfo("ReferenceNumber", sessionToken.ReferenceNumber);
        });

    /// <summary>
    /// Incremental queries use the incremental parameters; any query type not listed sends no
    /// parameters.
    /// </summary>
    private static InvoiceQueryParamsBase? GetQueryParams(InvoiceQueryContext context)
    {
        InvoiceQueryParamsBase? invoiceQueryParams;
        // Detail and Range each map to their own parameter set in the same way.
        switch (context.Query)
        {
            case InvoiceQuery.Detail:
                invoiceQueryParams = context.ParamsDetail;
                break;
            case InvoiceQuery.Incremental:
                invoiceQueryParams = context.ParamsIncremental;
                break;
            case InvoiceQuery.Range:
                invoiceQueryParams = context.ParamsRange;
                break;
            default:
                invoiceQueryParams = null;
                break;
        }
        return invoiceQueryParams;
    }

    /// <summary>
    /// Attaches every page file stored so far, so the details grow with each page. PageNumber is
    /// reported one-based.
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
