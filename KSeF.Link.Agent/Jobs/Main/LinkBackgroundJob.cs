/*
 * Deletes stored results older than a configured age as a Quartz job. Execute reads DeleteHistory,
 * which is 31 when absent, passes it to DeleteResultsAsync on the database context and logs the
 * count it returns. Any exception is logged and swallowed, so the job itself still completes.
 */
using KSeF.Link.Agent.Abstraction.Jobs;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Quartz;
using System;
using System.Threading.Tasks;

namespace KSeF.Link.Agent.Jobs.Main;

[DisallowConcurrentExecution]
public class LinkBackgroundJob : BaseAgentJob, IAgentJob, IAgentJobParams
{
    private readonly IConfiguration _configuration;
    private readonly Abstraction.IKSeFLinkDbContext _dbContext;

    public LinkBackgroundJob(ILogger<LinkBackgroundJob> logger, IConfiguration configuration, Abstraction.IKSeFLinkDbContext dbContext) : base(logger, null)
    {
        _configuration = configuration;
        _dbContext = dbContext;
    }

    public static string Name => nameof(LinkBackgroundJob);
    public static string Group => nameof(Jobs.Main);
    public static JobKey Key => new(Name, Group);

    public static Type[] ParamTypes => [];
    public static string[] ParamNames => [];
    
    public static JobDataMap Params(Models.Contexts.KSeFLinkContext context, params object[] args) =>
        GetParams(0, context, ParamTypes, ParamNames, args);

    public async Task Execute(IJobExecutionContext context)
    {
        _logger.LogDebug("Starting background cleanup job");
        try
        {
            // GetValue falls back to 31 only when the key is missing. A value that cannot be
            // converted to int throws, and the catch below logs that error.
            int days = _configuration.GetValue("DeleteHistory", 31);
            var deleted = await _dbContext.DeleteResultsAsync(days);

            // A count of zero or less gets the "no old results" message.
            if (deleted > 0)
                _logger.LogInformation($"Background cleanup completed. Deleted {deleted} results older than specified days");
            else
                _logger.LogInformation("Background cleanup completed. No old results to delete");
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error occurred during background cleanup job");
        }
    }
}
