using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Jobs.Payment;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.Abstraction.Link.Messages.KSeF;
using Microsoft.Extensions.Logging;
using Quartz;
using Rebus.Handlers;

namespace KSeF.Link.Agent.Handlers;

/// <summary>
/// Message queue message handler for <see cref="PaymentGetReferenceNumbersMessage"/>.
/// Note, message might be resent later for processing.
/// </summary>
public class PaymentGetReferenceNumbersHandler(
        ILogger<PaymentGetReferenceNumbersHandler> logger,
        ISchedulerFactory schedulerFactory,
        IKSeFLinkCallbackClient callbacks) : BaseHandler(logger, schedulerFactory, callbacks), IHandleMessages<PaymentGetReferenceNumbersMessage>
{
    /// <summary>
    /// Message handler for <see cref="PaymentGetReferenceNumbersMessage"/>.
    /// </summary>
    /// <param name="message">Instance of <see cref="PaymentGetReferenceNumbersMessage"/>.</param>
    public async Task Handle(PaymentGetReferenceNumbersMessage message)
    {
        // The message may arrive again later, so this log line can show up more than once for the
        // same request.
        _logger.LogDebug($"PaymentGetReferenceNumbersHandler.HandleMessage: {message}");

        // Received status and job start go through the shared base routine, so handlers that share
        // the same steps keep the same ordering and error handling.
        await QueuedMessageAsync(message, CallbackStatus.PaymentGetReferenceNumbers_Queued,
            (scheduler, context) => scheduler.TriggerJob<GetReferenceNumbersJob>(context, message.PaymentIdentifier));
    }
}
