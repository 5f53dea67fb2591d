using KSeF.Link.Abstraction.Link.Messages;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Jobs.All;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Quartz;
using System;
using System.Threading.Tasks;

namespace KSeF.Link.Agent.Handlers;

/// <summary>
/// Base message handler.
/// </summary>
public class BaseHandler
{
    #region protected fields

    /// <summary>
    /// Logger.
    /// </summary>
    protected readonly ILogger<BaseHandler> _logger;

    /// <summary>
    /// Scheduler factory.
    /// </summary>
    protected readonly ISchedulerFactory _schedulerFactory;

    /// <summary>
    /// Callback client.
    /// </summary>
    protected readonly IKSeFLinkCallbackClient _callbackClient;

    #endregion
    #region constructors

    /// <summary>
    /// Create new base message handler.
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="schedulerFactory"></param>
    /// <param name="callbackClient"></param>
    public BaseHandler(
        ILogger<BaseHandler> logger, ISchedulerFactory schedulerFactory,
        IKSeFLinkCallbackClient callbackClient
    )
    {
        _logger = logger;
        _schedulerFactory = schedulerFactory;
        _callbackClient = callbackClient;
    }

    #endregion
    #region protected methods

    /// <summary>
    /// Quuue message.
    /// </summary>
    /// <param name="message"></param>
    /// <param name="callbackStatus"></param>
    /// <param name="execute"></param>
    /// <returns></returns>
    protected async Task QueuedMessageAsync(
        MessageBase message,
        CallbackStatus callbackStatus,
        Func<IScheduler, KSeFLinkContext, Task> execute
    )
    {
        // The queue name is part of the context, so it has to be resolved before the context is
        // built.
        var queueName = await _callbackClient.GetQueueNameAsync();
        var context = message.GetKSeFLinkContext(queueName);
        // Schedulers are looked up by the message's Identifier, so each identifier must have its
        // own named scheduler registered.
        var scheduler = await _schedulerFactory.GetScheduler(message.Identifier);
        if (scheduler is not null)
        {
            //quue queing job
            await scheduler.TriggerJob<CallbackJob>(context,
                callbackStatus, new Details(), false
            );
            //quue message job
            await execute(scheduler, context);
        }
        else
        {
            // When no scheduler exists, neither the callback nor the job is created and the
            // message is only logged, not retried.
            _logger.LogWarning(
                "Unable to find scheduler instance for identifier: " +
                message.Identifier + ". Message was skipped."
            );
        }
    }

    #endregion
}
