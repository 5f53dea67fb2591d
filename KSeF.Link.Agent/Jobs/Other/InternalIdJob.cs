using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Models.Jobs;
using Microsoft.Extensions.Logging;
using Quartz;

namespace KSeF.Link.Agent.Jobs.Other;

/// <summary>
/// Úloha pro generování interního ID.
/// </summary>
/// <param name="logger">Obecný logger.</param>
/// <param name="sessionManager">Manager pro práci s KSeF API a procesem přihlášení.</param>
public class InternalIdJob(ILogger<InternalIdJob> logger, IKSeFSessionManager sessionManager) : BaseAgentJob(logger, sessionManager), IAgentJob
{
    /// <summary>
    /// Název parametru.
    /// </summary>
    private const string paramNameInternalId = "Digits";

    /// <summary>
    /// Název (jméno).
    /// </summary>
    public static string Name { get { return nameof(InternalIdJob); } }
    /// <summary>
    /// Skupina.
    /// </summary>
    public static string Group { get { return nameof(Jobs.Other); } }
    /// <summary>
    /// Klíč.
    /// </summary>
    public static JobKey Key { get { return new JobKey(Name, Group); } }
    /// <summary>
    /// Typy parametrů.
    /// </summary>
    public static Type[] ParamTypes { get { return [typeof(int)]; } }
    /// <summary>
    /// Pojmenování parametrů.
    /// </summary>
    public static string[] ParamNames { get { return [paramNameInternalId]; } }
    /// <summary>
    /// Doplnění dat pro úlohu "generování interního ID".
    /// </summary>
    /// <param name="context"><see cref="KSeFLinkContext"/>.</param>
    /// <param name="values">Hodnoty parametrů.</param>
    /// <returns><see cref="JobDataMap"/> s naplněnými parametry.</returns>
    public static JobDataMap Params(KSeFLinkContext context, params object[] values)
    {
        // Values must match ParamTypes and ParamNames, here a single int.
        return GetParams(0, context, ParamTypes, ParamNames, values);
    }
    /// <summary>
    /// Provedení požadavku pro "generování interního ID".
    /// </summary>
    /// <param name="context">Kontext dat.</param>
    public Task Execute(IJobExecutionContext context)
    {
        // Runs inside the shared wrapper, which handles lifecycle tracking for
        // JobLifecycle.OtherInternalId.
        return SafeTaskExecuteAsync(JobLifecycle.OtherInternalId, context, async details =>
        {
            // The identifier is stored in the job data as an int and sent to the service as its
            // decimal string.
            var id = context.Param<int>(paramNameInternalId);
            var linkContext = context.Param<Models.Contexts.KSeFLinkContext>(AgentConstants.JobParams.KSeFLinkContext);

            _logger.LogInformation($"{nameof(InternalIdJob)} started: id [{id}] for context {linkContext}");

            // An open session is required before the service will generate an identifier.
            var session = await _sessionManager.GetSessionTokenAsync(global::KSeF.Link.Abstraction.KSeF.Models.Role.Unknown);

            var outcome = await _sessionManager.KsefClient.GenerateInternalIdAsync(session, id.ToString());

            // The returned identifier and the session it was issued for are recorded in the job
            // details for the caller.
            details.AddInfo(CALLBACK_PROPERTY_JOB_TYPE, JOB_TYPE_NORMAL);
            details.AddInfo(@"Identifier", outcome.InternalIdentifier);
            details.AddInfo(@"for Session Reference", session.ReferenceNumber);
        });
    }
}
