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
/// Message queue message handler for <see cref="PaymentIdentifierRequestMessage"/>.
/// Note, message might be resent later for processing.
/// </summary>
public class PaymentIdentifierRequestHandler(
    ILogger<PaymentIdentifierRequestHandler> logger,
    ISchedulerFactory schedulerFactory,
    IKSeFLinkCallbackClient callbacks) : BaseHandler(logger, schedulerFactory, callbacks), IHandleMessages<PaymentIdentifierRequestMessage>
{
    /// <summary>
    /// Message handler for <see cref="PaymentIdentifierRequestMessage"/>.
    /// </summary>
    /// <param name="message">Instance of <see cref="PaymentIdentifierRequestMessage"/>.</param>
    public async Task Handle(PaymentIdentifierRequestMessage message)
    {
        // The log text names the handler explicitly, so renaming the class leaves this string out
        // of date.
        _logger.LogDebug($"PaymentIdentifierRequestHandler.HandleMessage: {message}");

        // The status constant must match the message type; pairing the wrong status with this job
        // would report a receipt for a different request kind.
        await QueuedMessageAsync(message, CallbackStatus.PaymentIdentifierRequest_Queued,
            (scheduler, context) => scheduler.TriggerJob<IdentifierRequestJob>(context, new object[] { message.KsefReferenceNumberList }));
    }
}
