using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Jobs.Other;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.Abstraction.Link.Messages.KSeF;
using Microsoft.Extensions.Logging;
using Quartz;
using Rebus.Handlers;

namespace KSeF.Link.Agent.Handlers;

/// <summary>
/// Message queue message handler for <see cref="OtherUPOMessage"/>.
/// Note, message might be resent later for processing.
/// </summary>
public class OtherUPOHandler(
    ILogger<OtherUPOHandler> logger,
    ISchedulerFactory schedulerFactory,
    IKSeFLinkCallbackClient callbacks) : BaseHandler(logger, schedulerFactory, callbacks), IHandleMessages<OtherUPOMessage>
{
    /// <summary>
    /// Message handler for <see cref="OtherUPOMessage"/>.
    /// </summary>
    /// <param name="message">Instance of <see cref="OtherUPOMessage"/>.</param>
    public async Task Handle(OtherUPOMessage message)
    {
        // The whole message goes to the debug log through its string form, so whatever that form
        // includes ends up in the log.
        _logger.LogDebug($"OtherUPOHandler.HandleMessage: {message}");

        // The base class reports the received status and then triggers the job; the lambda only
        // chooses which job runs with this message.
        await QueuedMessageAsync(message, CallbackStatus.OtherUPO_Queued,
            (scheduler, context) => scheduler.TriggerJob<UPOJob>(context, message.SessionReferenceNumber));
    }
}
