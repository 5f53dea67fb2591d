using KSeF.Link.Abstraction.Link.Messages.KSeF;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Jobs.Invoice;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Quartz;

namespace KSeF.Link.Agent.Handlers;

/// <summary>
/// Obsługa wiadomości zlecenia wysłania faktur.
/// </summary>
/// <param name="logger" > Logowanie.</param>
/// <param name="schedulerFactory"> Wykorzystanie harmonogramu.</param>
/// <param name="callbackClient">Klient do komunikacji KSeF.Link.Start.</param>
public class InvoiceSendHandler(ILogger<InvoiceSendHandler> logger, ISchedulerFactory schedulerFactory, IKSeFLinkCallbackClient callbackClient)
  : BaseHandler(logger, schedulerFactory, callbackClient), Rebus.Handlers.IHandleMessages<InvoiceSendMessage>
{
  /// <summary>
  /// Metoda ustawiająca ziarnko.
  /// </summary>
  /// <param name="message">Wiadomość Rebus.</param>
  public async Task Handle(InvoiceSendMessage message)
  {
    // Only the invoice number is logged here, not the whole message, so the invoice content stays
    // out of the debug log.
    _logger.LogDebug("Handle for " + message.InvoiceNumber);

    // The base handler reports InvoiceSend_Queued and passes the scheduler and context in; the send
    // job starts only from this callback.
    await QueuedMessageAsync(message, CallbackStatus.InvoiceSend_Queued, async (scheduler, context) =>
    {
      // The job is stored durably under its own key; each send request triggers it with its own
      // invoice number and body.
      await scheduler.TriggerJob<SendJob>(context, message.InvoiceNumber, message.InvoiceBody);
    });
  }
}
