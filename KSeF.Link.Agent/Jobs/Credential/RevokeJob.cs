/*
 * Revokes a KSeF credential as a scheduled Quartz job. Execute reads the revoke and link contexts
 * and obtains a session token with the CredentialsManage role. For ByIdentifier and Token
 * permissions it first queries the matching credentials and folds their roles into a roles mask;
 * when that query returns no roles, the job throws before any revoke call. It then calls revoke
 * with the identifier, the individual flag and the mask. A processing code of 200 is recorded as
 * COMPLETED; anything else is recorded as FAILED, and a StatusJob is scheduled five seconds later
 * for the returned element reference number.
 */
using KSeF.Link.Agent.Models.Jobs;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Abstraction;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Credential;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.Agent.Exceptions;
using KSeF.Link.Agent.Models.Contexts;
using Microsoft.Extensions.Logging;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.KSeF;
using Quartz;
using KSeF.Link.Abstraction.KSeF.Models.Requests;

namespace KSeF.Link.Agent.Jobs.Credential
{
    public class RevokeJob(ILogger<RevokeJob> logger,
        IKSeFSessionManager sessionManager)
        : BaseAgentJob(logger, sessionManager), IAgentJob
    {
        #region Defs

        public static string Name => "Credential.Revoke";
        public static string Group => "Credential";
        public static JobKey Key => new JobKey(Name, Group);
        public static Type[] ParamTypes => [typeof(CredentialRevokeContext)];
        public static string[] ParamNames => ["CredentialRevokeContext"];

        /// <summary>
        /// As in the other credential jobs, the leading 0 is the retry count a new job starts with.
        /// </summary>
        public static JobDataMap Params(KSeFLinkContext context, params object[] paramValues)
            => BaseAgentJob.GetParams(0, context, ParamTypes, ParamNames, paramValues);

        #endregion

        public Task Execute(IJobExecutionContext context)
            => SafeTaskExecuteAsync(JobLifecycle.CredentialRevoke, context, async details =>
            {
                var revokeContext = context.Param<CredentialRevokeContext>(nameof(CredentialRevokeContext));
                var linkContext = context.Param<KSeFLinkContext>(nameof(KSeFLinkContext));

                _logger.LogInformation($"RevokeJob BEG CredentialRevoke={revokeContext}; KSeFLinkContext={linkContext}");

                var session = await _sessionManager.GetSessionTokenAsync(Role.CredentialsManage);

                // The response stays null when no lookup ran, which skips the empty-roles check
                // below.
                CredentialQueryResponse? response = null;
                int rolesMask = 0;
                // Only identifier and token permissions are looked up first; any other permission
                // goes to revoke with a mask of 0.
                switch (revokeContext.Permission)
                {
                    case CredentialPermission.ByIdentifier:
                        // The lookup asks for the ALL_TYPES_ACTIVE result type with the same
                        // parameters the revoke uses, so the mask reflects what this query
                        // returns.
                        response = await _sessionManager.KsefClient.CredentialQueryAsync(session, new CredentialPermissionRequests {
                            CredentialTypeResultType = "ALL_TYPES_ACTIVE",
                            Permission = CredentialPermission.ByIdentifier,
                            PermissionParams = revokeContext.Params,
                        });
                        break;

                    case CredentialPermission.Token:
                        response = await _sessionManager.KsefClient.CredentialQueryAsync(session, new CredentialPermissionRequests {
                            CredentialTypeResultType = "ALL_TYPES_ACTIVE",
                            Permission = CredentialPermission.Token,
                            PermissionParams = revokeContext.Params,
                        });
                        break;
                }

                if (response is not null)
                {
                    if (response.CredentialsList is not null)
                        rolesMask = response.CredentialsList.SelectMany(rd => rd.CredentialsRoleList ?? []).Distinct().ToRolesMask();

                    // A zero mask here means the query returned no list or no roles, so the job
                    // fails before anything is revoked.
                    if (rolesMask == 0)
                        throw new CredentialsRolesException(Error.KSeF_CredentialQuery, $"Revoke authorization for ID='{revokeContext.Permission}'; Params='{revokeContext.Params}' has empty roles list.");
                }

                // Only Identifier and IsIndividual are copied from the context parameters;
                // RolesMask is the computed value, or 0 for permissions that skipped the lookup.
                var rs = await _sessionManager.KsefClient.CredentialRevokeAsync(session, new CredentialPermissionRequests {
                    Permission = revokeContext.Permission,
                    PermissionParams = new CredentialPermissionParams {
                        Identifier = revokeContext.Params.Identifier,
                        IsIndividual = revokeContext.Params.IsIndividual,
                        RolesMask = rolesMask,
                    },
                });

                // Only processing code 200 counts as completed; every other code is treated as a
                // failure.
                if (rs.ProcessingCode == 200)
                {
                    details.AddInfo("KSeFOperationStatus", "COMPLETED");
                }
                else
                {
                    details.AddInfo("KSeFOperationStatus", "FAILED");
                    // The StatusJob receives the link context, the element reference number and 0,
                    // and runs five seconds from now in UTC.
                    await context.Scheduler.TriggerJob<StatusJob>(DateTimeOffset.UtcNow.AddSeconds(5), linkContext, rs.ElementReferenceNumber, 0);
                }

                // These values are recorded for both outcomes, after any status follow-up has been
                // scheduled.
                details.AddInfo("KSeFElementRefNo", rs.ElementReferenceNumber);
                details.AddInfo("KSeFOperationMessage", rs.ProcessingDescription);
                details.AddInfo("KSeFOperationRefNo", session.ReferenceNumber);
            });
    }
}
