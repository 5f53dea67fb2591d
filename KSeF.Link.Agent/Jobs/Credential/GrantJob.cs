/*
 * Grants a KSeF credential permission as a Quartz job that runs through the base wrapper with the
 * CredentialGrant lifecycle. Params builds the job's data map from a CredentialGrantContext.
 * Execute reads that context back, opens a session and sends the grant request. Unless KSeF
 * answers with processing code 200, it schedules StatusJob to follow the request by its element
 * reference number. The response and session references go into the shared Details, which the
 * wrapper sends with its success callback, while exceptions from the session or grant calls go to
 * the wrapper's retry and failure handling.
 */
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Requests;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Models.Jobs;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Quartz;

namespace KSeF.Link.Agent.Jobs.Credential
{
    public class GrantJob : BaseAgentJob, IAgentJob
    {
        public GrantJob(ILogger<GrantJob> logger, IKSeFSessionManager sessionManager) : base(logger, sessionManager)
        {
        }

        /// <summary>
        /// Name and Group together form Key, the identity under which this job is scheduled.
        /// </summary>
        public static string Name => "CredentialGrantJob";
        public static string Group => "CredentialGrantGroup";

        /// <inheritdoc/>
        public static JobKey Key => new JobKey(Name, Group);

        /// <inheritdoc/>
        public static Type[] ParamTypes => [typeof(CredentialGrantContext)];

        /// <inheritdoc/>
        public static string[] ParamNames => ["CredentialGrantContext"];

        /// <summary>
        /// The retry count starts at 0; args must hold exactly one CredentialGrantContext.
        /// </summary>
        public static JobDataMap Params(KSeFLinkContext linkContext, params object[] args)
                                            => GetParams(0, linkContext, ParamTypes, ParamNames, args);

        public Task Execute(IJobExecutionContext context)
        {
            return SafeTaskExecuteAsync(JobLifecycle.CredentialGrant, context, async (jobDetails) =>
            {
                // The key must match ParamNames, because GetParams stored the context under that
                // name.
                CredentialGrantContext grantContext = context.Param<CredentialGrantContext>("CredentialGrantContext");
                KSeFLinkContext linkContext = context.Param<KSeFLinkContext>(AgentConstants.JobParams.KSeFLinkContext);

                _logger.LogInformation($"Encrypt & Send, CredentialGrantContext: {grantContext}, KSeFLinkContext:{linkContext}");
                // The session is requested with the CredentialsManage role, which the grant call
                // needs.
                SessionResponse sessionResponse = await _sessionManager.GetSessionTokenAsync(Role.CredentialsManage);


                ResponseBase response = await _sessionManager.KsefClient.CredentialGrantAsync(sessionResponse, new CredentialPermissionRequests()
                {
                     Permission = grantContext.Permission,
                     PermissionParams = grantContext.Params
                });

                // Code 200 ends the job here with no status check. Any other code gets a StatusJob
                // that starts five seconds from now and is given the element reference number and
                // 0.
                if (response.ProcessingCode == 200)
                {
                    jobDetails.AddInfo("RescheduleStatus", "false"); //Nie planujemy
                }
                else
                {
                    jobDetails.AddInfo("RescheduleStatus", "Scheduled"); //Planujemy status
                    await context.Scheduler.TriggerJob<StatusJob>
                        (
                            DateTimeOffset.UtcNow.AddSeconds(5),
                            linkContext,
                            response.ElementReferenceNumber,
                            0
                        );
                }

                // These entries are added after the branch, so they reach the Success callback
                // whether or not a status job was scheduled.
                jobDetails.AddInfo("ElementReferenceNumber", response.ElementReferenceNumber);
                jobDetails.AddInfo("ProcessingDescription", response.ProcessingDescription);
                jobDetails.AddInfo("ReferenceNumber", sessionResponse.ReferenceNumber);

            });
        }
    }
}
