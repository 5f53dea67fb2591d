/*
 * Runs a Quartz job body inside a fixed reporting and retry wrapper, and builds the job data maps
 * that those jobs start from. GetParams packs the retry count, the link context and type-checked
 * named arguments into a JobDataMap, and SafeTaskExecuteAsync later reads the count and context
 * back from the merged map. Around the body it sends CallbackJob notifications: an optional
 * Processing one before, Success after, and on failure either Processing with a scheduled retry or
 * Failed. One Details object collects the info and errors, becomes the job result and goes out
 * with the callbacks.
 */
using Exceptionless;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Exceptions;
using KSeF.Link.Agent.Jobs.All;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Models.Jobs;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.KSeF;
using KSeF.Link.KSeF.Exceptions;
using Microsoft.Extensions.Logging;
using Quartz;

namespace KSeF.Link.Agent.Jobs
{
    public abstract class BaseAgentJob : IAgentJobParams, IJob
    {
        protected readonly ILogger<BaseAgentJob> _logger;
        /// <summary>
        /// Both fields are shared with subclasses, and the session manager is also used here to
        /// delete the session token when KSeF reports a session error.
        /// </summary>
        protected readonly IKSeFSessionManager _sessionManager;

        /// <summary>
        /// Keys of the result details that several jobs write (job type, UTC time, session reference).
        /// </summary>
        protected const string CALLBACK_PROPERTY_JOB_TYPE = "JobType", JOB_TYPE_NORMAL = "Normal";
        protected const string CALLBACK_PROPERTY_UTCTIME = "UtcTime", CALLBACK_PROPERTY_SESSION_REF = "SessionReference";

        public BaseAgentJob(ILogger<BaseAgentJob> logger, IKSeFSessionManager sessionManager)
        {
            _logger = logger;
            _sessionManager = sessionManager;
        }

        /// <summary>
        /// The job's body; jobs declare their own Execute.
        /// </summary>
        public virtual Task Execute(IJobExecutionContext context) => Task.CompletedTask;

        /// <summary>
        /// Builds the job data map with retry count and link context always present. With no param
        /// types, args are ignored; otherwise counts must match and each non-null arg must be
        /// exactly the declared type (a subclass is rejected).
        /// </summary>
        public static JobDataMap GetParams(int retryCount, KSeFLinkContext linkContext, Type[] paramTypes, string[] paramNames, params object[] args)
        {
            // Values are nullable because a null arg is accepted for any declared type. Add throws
            // ArgumentException if a param name repeats or equals one of the keys written below.
            Dictionary<string, object?> jobParams = new Dictionary<string, object?>();
            jobParams.Add(AgentConstants.JobParams.RetryCount, retryCount);
            jobParams.Add(AgentConstants.JobParams.KSeFLinkContext, linkContext);
            // GetJob, StatusJob and CheckStatusJob read the context under this key.
            jobParams.Add(c.fg(-548201607), linkContext);
            // Example: one type CredentialGrantContext, one name and args [ctx] give four entries:
            // the retry count, the context under two keys, and ctx under its name. The same type
            // with args [] fails the count check and throws below.
            if (paramTypes.Length > 0 && paramTypes.Length == paramNames.Length && paramNames.Length == args.Length)
            {
                for (int i = 0; i < paramTypes.Length; i++)
                {
                    // A null arg has no runtime type to compare, so it is stored as a null value.
                    if (args[i] is null || paramTypes[i] == args[i].GetType())
                    {
                        jobParams.Add(paramNames[i], args[i]);
                    }
                    else
                    {
                        throw new ArgumentException($"Parametr {paramNames[i]} nie pasuje do typu {paramTypes[i]}", $"{nameof(args)}[{i}]");
                    }
                }
            }
            else if (paramTypes.Length > 0)
            {
                throw new ArgumentException("Ilość parametrów musi się zgadzać z ilością typów i nazw.", nameof(args));
            }
            // The cast only drops the nullable annotation, so null values stay in the map.
            return new JobDataMap((IDictionary<string, object>)jobParams!);
        }

        protected async Task SafeTaskExecuteAsync(
            JobLifecycle jobLifecycle,
            IJobExecutionContext context,
            Func<Details, Task> service)
        {
            // Both reads happen before the try, so a mistyped context value throws straight to
            // Quartz and no callback is sent. Convert.ToInt32 accepts the boxed int that GetParams
            // stores.
            int retryCount = Convert.ToInt32(context.MergedJobDataMap[AgentConstants.JobParams.RetryCount]);
            KSeFLinkContext linkContext = (KSeFLinkContext)context.MergedJobDataMap[AgentConstants.JobParams.KSeFLinkContext];

            Details jobDetails = new Details();
            _logger.LogDebug($"{context.JobDetail} started for Agent {retryCount}");
            jobDetails.AddInfo(AgentConstants.JobParams.RetryCount, retryCount);
            // Result points at the same Details object, so entries that the body and the catch
            // blocks add later show in it too.
            context.Result = jobDetails;

            try
            {
                // Lifecycles whose Processing and Success values are equal skip this early
                // callback, so on success they get only one notification.
                if (jobLifecycle.Processing != jobLifecycle.Success)
                //Dla success nie tworzymy Processing bo to mogłoby mieszać logikę z CredentialGrant
                {
                    // The callback job gets a copy: the body goes on adding to jobDetails while the
                    // callback job reads (and adds to) the details it was given.
                    await context.Scheduler.TriggerJob<CallbackJob>(linkContext, jobLifecycle.Processing, new Details { Info = new(jobDetails.Info!) }, false);
                }
                // Exceptions from the body, including those from its own scheduler calls, land in
                // the catch blocks below, and the first matching type decides the outcome.
                await service(jobDetails);
                // The Success callback gets the live Details rather than a copy, with Reschedule
                // set to false because nothing is retried.
                jobDetails.AddInfo(AgentConstants.JobParams.Reschedule, false);
                //Sukces informujemy
                await context.Scheduler.TriggerJob<CallbackJob>(linkContext, jobLifecycle.Success, jobDetails, false);
            }
            catch (RetryException ex)
            {
                jobDetails.AddInfo("RescheduleStatus", "Scheduled");
                jobDetails.AddLinkError(ex.Error, ex.Message);
                // ScheduleRetry gives the interval when a retry was scheduled and can also return
                // an exception. That exception is rethrown only after the callback is sent, so the
                // callback is not lost to it.
                Exception? scheduleException = ex.ScheduleRetry(context, out int? retryInterval);
                if (retryInterval.HasValue)
                {
                    jobDetails.AddInfo(AgentConstants.JobParams.RetryInterval, retryInterval.Value);
                }
                jobDetails.AddInfo(AgentConstants.JobParams.Reschedule, retryInterval.HasValue);
                // With an interval the job is still in progress and the callback reports
                // Processing; without one it reports Failed. The last argument carries the same
                // flag.
                await context.Scheduler.TriggerJob<CallbackJob>(linkContext, retryInterval.HasValue ? jobLifecycle.Processing : jobLifecycle.Failed, jobDetails, retryInterval.HasValue);
                if (scheduleException != null)
                {
                    throw scheduleException;
                }
            }
            catch (MissingCredentialsException ex)
            {
                // These errors are never retried and are reported once as Failed.
                jobDetails.AddInfo("RescheduleStatus", "NotScheduled");
                jobDetails.AddInfo(AgentConstants.JobParams.Reschedule, false);
                jobDetails.AddLinkError(ex.Error, ex.Message);
                await context.Scheduler.TriggerJob<CallbackJob>(linkContext, jobLifecycle.Failed, jobDetails, false);
            }
            catch (InsufficientPrivilegesException ex)
            {
                jobDetails.AddInfo("RescheduleStatus", "NotScheduled");
                jobDetails.AddInfo(AgentConstants.JobParams.Reschedule, false);
                jobDetails.AddLinkError(ex.Error, ex.Message);
                await context.Scheduler.TriggerJob<CallbackJob>(linkContext, jobLifecycle.Failed, jobDetails, false);
            }
            catch (TimeoutException ex)
            {
                // Timeouts are recorded as Agent_Timeout and retried the same way as a
                // RetryException.
                jobDetails.AddInfo("RescheduleStatus", "Scheduled");
                jobDetails.AddLinkError(global::KSeF.Link.Abstraction.Link.Models.Error.Agent_Timeout, $"Przekroczono dopuszczalny czas wykonania operacji. Szczegóły: {ex.Message}");
                Exception? scheduleException = ex.ScheduleRetry(context, out int? retryInterval);
                if (retryInterval.HasValue)
                {
                    jobDetails.AddInfo(AgentConstants.JobParams.RetryInterval, retryInterval.Value);
                }
                jobDetails.AddInfo(AgentConstants.JobParams.Reschedule, retryInterval.HasValue);
                await context.Scheduler.TriggerJob<CallbackJob>(linkContext, retryInterval.HasValue ? jobLifecycle.Processing : jobLifecycle.Failed, jobDetails, retryInterval.HasValue);
                if (scheduleException != null)
                {
                    throw scheduleException;
                }
            }
            catch (TaskCanceledException ex)
            {
                // Task cancellation, which HttpClient raises when a request times out, is handled
                // as a timeout too.
                jobDetails.AddInfo("RescheduleStatus", "Scheduled");
                jobDetails.AddLinkError(global::KSeF.Link.Abstraction.Link.Models.Error.Agent_Timeout, $"Anulowano realizację operacji przez REST API, najpeiwrw przekroczenie czasu wykonania operacji. Szczegóły: {ex.Message}");
                Exception? scheduleException = ex.ScheduleRetry(context, out int? retryInterval);
                if (retryInterval.HasValue)
                {
                    jobDetails.AddInfo(AgentConstants.JobParams.RetryInterval, retryInterval.Value);
                }
                jobDetails.AddInfo(AgentConstants.JobParams.Reschedule, retryInterval.HasValue);
                await context.Scheduler.TriggerJob<CallbackJob>(linkContext, retryInterval.HasValue ? jobLifecycle.Processing : jobLifecycle.Failed, jobDetails, retryInterval.HasValue);
                if (scheduleException != null)
                {
                    throw scheduleException;
                }
            }
            catch (KSeFException ex)
            {
                bool retryAction = false;
                bool reloginAction = false;

                // Every detail is recorded, and one matching category is enough to set each flag.
                // Example: categories [X in KsefSessionErrors, Y in KsefRetryErrors] delete the
                // token and schedule a retry, while a category in neither list leads to a Failed
                // callback.
                foreach ((int category, string message) in ex.Details)
                {
                    retryAction = retryAction || KsefConstants.KsefRetryErrors.Contains(category);
                    reloginAction = reloginAction || KsefConstants.KsefSessionErrors.Contains(category);
                    jobDetails.AddKsefError(category, message);
                }

                if (reloginAction)
                {
                    // This runs whether or not a retry follows, so a session error with no retry
                    // category still drops the token.
                    await _sessionManager.DeleteSessionTokenAsync();
                }

                if (retryAction)
                {
                    jobDetails.AddInfo("RescheduleStatus", "Scheduled");
                    Exception? scheduleException = ex.ScheduleRetry(context, out int? retryInterval);
                    if (retryInterval.HasValue)
                    {
                        jobDetails.AddInfo(AgentConstants.JobParams.RetryInterval, retryInterval.Value);
                    }
                    jobDetails.AddInfo(AgentConstants.JobParams.Reschedule, retryInterval.HasValue);
                    await context.Scheduler.TriggerJob<CallbackJob>(linkContext, retryInterval.HasValue ? jobLifecycle.Processing : jobLifecycle.Failed, jobDetails, retryInterval.HasValue);
                    if (scheduleException != null)
                    {
                        throw scheduleException;
                    }
                    // Returning here skips the NotScheduled path below.
                    return;
                }

                jobDetails.AddInfo("RescheduleStatus", "NotScheduled");
                // retryAction is always false when this line is reached, so this sends Failed with
                // false.
                await context.Scheduler.TriggerJob<CallbackJob>(linkContext, retryAction ? jobLifecycle.Processing : jobLifecycle.Failed, jobDetails, retryAction);
            }
            catch (Exception ex)
            {
                jobDetails.AddInfo("RescheduleStatus", "NotScheduled");
                jobDetails.AddLinkError(global::KSeF.Link.Abstraction.Link.Models.Error.Agent_Unhandled, ex.Message);
                await context.Scheduler.TriggerJob<CallbackJob>(linkContext, jobLifecycle.Failed, jobDetails, false);
                // The exception is reported to Exceptionless as critical, with the lifecycle and
                // details attached, and is then swallowed, so Quartz sees the run end normally.
                ex.ToExceptionless()
                    .MarkAsCritical()
                    .SetSource("BaseAgentJob.TryExecuteAsync")
                    .AddObject(jobLifecycle)
                    .AddObject(jobDetails)
                    .Submit();
            }
        }
    }
}
