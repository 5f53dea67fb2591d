/*
 * Runs a KSeF credential query as a scheduled Quartz job and delivers the result as a JSON file
 * through the callback client. Execute reads the query and link contexts from the job data and
 * obtains a session token with the CredentialRead role. It then queries credentials with the
 * permission and parameters from the query context. The returned credentials list is serialized
 * with the injected serializer options and uploaded, and the job details record the file URL and
 * the session reference number. All of this work runs inside SafeTaskExecuteAsync under the
 * CredentialQuery lifecycle.
 */
using KSeF.Link.Agent.Models.Jobs;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Agent.Models.Contexts;
using Microsoft.Extensions.Logging;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Options;
using Quartz;
using System.Text.Json;
using JsonSerializerOptions = System.Text.Json.JsonSerializerOptions;
using KSeF.Link.Abstraction.KSeF.Models.Requests;

namespace KSeF.Link.Agent.Jobs.Credential
{
    public class QueryJob(ILogger<QueryJob> logger,
        IKSeFSessionManager sessionManager,
        IKSeFLinkCallbackClient callbackClient,
        IOptions<JsonSerializerOptions> serializerOptions)
        : BaseAgentJob(logger, sessionManager), IAgentJob
    {
        private readonly IKSeFLinkCallbackClient _callbackClient = callbackClient;
        private readonly IOptions<JsonSerializerOptions> _serializerOptions = serializerOptions;

        #region Defs

        public static string Name => "Credential.Query";
        public static string Group => "Credential";
        public static JobKey Key => new JobKey(Name, Group);
        /// <summary>
        /// ParamTypes and ParamNames pair up by position, and the name must equal the key Execute
        /// reads with nameof(CredentialQueryContext).
        /// </summary>
        public static Type[] ParamTypes => [typeof(CredentialQueryContext)];
        public static string[] ParamNames => ["CredentialQueryContext"];

        /// <summary>
        /// Only the query context is expected after the link context; the leading 0 is the retry
        /// count a new job starts with.
        /// </summary>
        public static JobDataMap Params(KSeFLinkContext context, params object[] paramValues)
            => BaseAgentJob.GetParams(0, context, ParamTypes, ParamNames, paramValues);

        #endregion

        public Task Execute(IJobExecutionContext context)
            => SafeTaskExecuteAsync(JobLifecycle.CredentialQuery, context, async details =>
            {
                // Both values come from the job data map built by Params, keyed by their type
                // names.
                var queryContext = context.Param<CredentialQueryContext>(nameof(CredentialQueryContext));
                var linkContext = context.Param<KSeFLinkContext>(nameof(KSeFLinkContext));

                _logger.LogInformation($"QueryJob BEG CredentialQuery={queryContext}; KSeFLinkContext={linkContext}");

                var session = await _sessionManager.GetSessionTokenAsync(Role.CredentialRead);

                var response = await _sessionManager.KsefClient.CredentialQueryAsync(session, new CredentialPermissionRequests {
                    Permission = queryContext.Permission,
                    PermissionParams = queryContext.Params,
                });

                // Only CredentialsList is serialized, not the whole response, so the file holds a
                // JSON array or the serialized null.
                var json = JsonSerializer.Serialize(response.CredentialsList, _serializerOptions.Value);
                // The returned URL is stored under the same "CredentialQuery" key in the job
                // details below.
                var url = await _callbackClient.FileAsync("CredentialQuery", json, System.Net.Mime.MediaTypeNames.Application.Json, linkContext);

                details.AddInfo("KSeFOperationRefNo", session.ReferenceNumber);
                details.AddFile("CredentialQuery", url);
            });
    }
}
