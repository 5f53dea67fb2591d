/*
 * Retrieves the UPO document for a KSeF session and passes it to the callback client as an XML
 * file. The session reference comes from the job data. When that reference is empty, the current
 * session's own reference is used, and that session is terminated and its stored token deleted
 * before the download. The reference, a found/not-found flag under the job's Name and the returned
 * file path are recorded in the details object passed to the work delegate.
 */
using Microsoft.Extensions.Logging;

using Quartz;

using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Jobs.Invoice;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Models.Jobs;
using KSeF.Link.Common;

namespace KSeF.Link.Agent.Jobs.Other;

/// <summary>
/// Úloha pro získání UPO dokumentu.
/// </summary>
/// <inheritdoc/>
public class UPOJob(ILogger<UPOJob> logger, IKSeFSessionManager sessionManager, IKSeFLinkCallbackClient callbackClient) : BaseAgentJob(logger, sessionManager), IAgentJob
{
    /// <summary>
    /// Název parametru.
    /// </summary>
    private const string paramNameSessionReference = "SessionReferenceNumber";

    private readonly IKSeFLinkCallbackClient _callbackClient = callbackClient;

    /// <inheritdoc/>
    public static string Name { get { return nameof(UPOJob); } }
    /// <inheritdoc/>
    public static string Group { get { return nameof(Jobs.Other); } }
    /// <inheritdoc/>
    public static JobKey Key { get { return new JobKey(Name, Group); } }
    /// <inheritdoc/>
    public static Type[] ParamTypes { get { return [typeof(string)]; } }
    /// <inheritdoc/>
    public static string[] ParamNames { get { return [paramNameSessionReference]; } }

    /// <summary>
    /// Doplnění dat pro úlohu "UPO".
    /// </summary>
    /// <param name="context"><see cref="KSeFLinkContext"/>.</param>
    /// <param name="values">Hodnoty parametrů.</param>
    /// <returns><see cref="JobDataMap"/> s naplněnými parametry.</returns>
    public static JobDataMap Params(KSeFLinkContext context, params object[] values)
    {
        return GetParams(0, context, ParamTypes, ParamNames, values);
    }

    /// <inheritdoc/>
    public Task Execute(IJobExecutionContext context)
    {
        return SafeTaskExecuteAsync(JobLifecycle.OtherUPO, context, async (details) =>
        {
            var sessionReference = context.Param<string>(paramNameSessionReference);
            var linkContext = context.Param<KSeFLinkContext>(AgentConstants.JobParams.KSeFLinkContext);

            _logger.LogInformation($"Job-{nameof(UPOJob)}({sessionReference}) started for context {linkContext}");

            // The session token is fetched in both cases, because GetUpoAsync is called with it
            // even when a reference was supplied.
            var session = await _sessionManager.GetSessionTokenAsync(global::KSeF.Link.Abstraction.KSeF.Models.Role.Unknown);

            if (string.IsNullOrEmpty(sessionReference))
            {
                sessionReference = session.ReferenceNumber;

                // The finally deletes the stored token even if termination throws, and that
                // exception still propagates afterwards; on success the terminated session object
                // is then used for the UPO request below.
                try { await _sessionManager.KsefClient.SessionTerminateAsync(session); }
                finally { await _sessionManager.DeleteSessionTokenAsync(); }
            }

            var outcome = await _sessionManager.KsefClient.GetUpoAsync(session, sessionReference);

            details.AddInfo(CALLBACK_PROPERTY_JOB_TYPE, JOB_TYPE_NORMAL);
            details.AddInfo(@"for Session Reference", sessionReference);

            // A null outcome, a null Upo or an empty string all count as no document and record
            // false.
            if (outcome?.Upo != null && !string.IsNullOrEmpty(outcome.Upo))
            {
                details.AddInfo(Name, true);
                // Upo holds Base64 text; its decoded bytes are stored, and the returned path is
                // attached to the details under "UPO".
                var path = await _callbackClient.FileAsync(@"UPO", outcome.Upo.FromBase64(), System.Net.Mime.MediaTypeNames.Application.Xml, linkContext);

                details.AddFile(@"UPO", path);
            }
            else
            {
                details.AddInfo(Name, false);
            }
        });

    }
}
