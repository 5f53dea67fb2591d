/*
 * A Quartz job that reports a callback status. It reads the status, details, link context and a
 * retry flag from the job data, then sends the callback and publishes the result at the same time.
 * A failure or a refused callback is handed to ScheduleRetry. Params builds the job data that
 * Execute later reads back by the same names.
 */
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Exceptions;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Quartz;

namespace KSeF.Link.Agent.Jobs.All;

/// <summary>
/// Callbacks of one scheduler run one at a time, in the order they were triggered, so a status
/// checked against the last one sent is never stored after a later one.
/// </summary>
[DisallowConcurrentExecution]
public class CallbackJob: BaseAgentJob, IAgentJob, IAgentJobParams, IJob
{   
    private readonly IKSeFLinkCallbackClient _callbackClient;
    private readonly IKSeFLinkResultPublisher _resultPublisher;

    public static string Name => nameof(CallbackJob);
    public static string Group => "Link";
    public static JobKey Key => new(Name, Group);

    public static Type[] ParamTypes => [
        typeof(CallbackStatus), 
        typeof(Details),
        typeof(bool)];
    /// <summary>
    /// ParamTypes and ParamNames line up by position, so the third argument to Params is a bool
    /// stored under CanRetry, the key Execute reads back.
    /// </summary>
    public static string[] ParamNames => [nameof(CallbackStatus), nameof(Details), "CanRetry"];

    public static JobDataMap Params(KSeFLinkContext context, params object[] args) =>
        GetParams(0, context, ParamTypes, ParamNames, args);
 
    public CallbackJob(
        ILogger<CallbackJob> logger,
        IKSeFLinkCallbackClient callbackClient,
        IKSeFLinkResultPublisher resultPublisher) : base(logger, null)
    {
        _callbackClient = callbackClient;
        _resultPublisher = resultPublisher;
    }

    public async Task Execute(IJobExecutionContext context)
    {
        var status = context.Param<CallbackStatus>(nameof(CallbackStatus));
        var details = context.Param<Details>(nameof(Details));
        var linkContext = context.Param<KSeFLinkContext>(nameof(KSeFLinkContext));
        var canRetry = context.Param<bool>("CanRetry");
        details.AddInfo("CanRetry", canRetry);

        try
        {
            var callbackTask = _callbackClient.CallbackAsync(status, details, linkContext);
            var publishTask = _resultPublisher.PublishResultAsync(status, details, linkContext);
            // Both calls run together, and if either throws, WhenAll rethrows into the catch
            // below, even when the callback itself succeeded.
            await Task.WhenAll([callbackTask, publishTask]);
            // The callback task has completed by now, so Result does not block. A false result
            // throws RetryException, which the catch below takes, so a refused callback follows
            // the same retry path as a failure.
            if (callbackTask.Result)
            {
                _logger.LogInformation($"Callback for {status} - {details}");
                return;
            }
            else
                throw new RetryException();
        }
        catch (Exception ex) 
        {
            _logger.LogError("Callback on error occurred {ex}", ex);

            // ScheduleRetry may schedule another attempt; its delay in seconds, when given, is
            // recorded on the details.
            var exception = ex.ScheduleRetry(context, out var attempt);
            if (attempt != null)
                details.AddInfo(nameof(attempt), attempt.Value);

            if (exception is not null) 
                throw exception;
        }
    }
}
