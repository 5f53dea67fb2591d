using KSeF.Link.Abstraction.Link.Messages.KSeF;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Jobs.Invoice;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Quartz;

namespace KSeF.Link.Agent.Handlers;

/// <summary>
/// Obsługa wiadomości zlecenia pobrania informacji o widoczności faktur.
/// </summary>
/// <param name="logger" > Logowanie.</param>
/// <param name="schedulerFactory"> Wykorzystanie harmonogramu.</param>
/// <param name="callbackClient">Klient do komunikacji KSeF.Link.Start.</param>
public class InvoiceVisibilityHandler(ILogger<InvoiceVisibilityHandler> logger, ISchedulerFactory schedulerFactory, IKSeFLinkCallbackClient callbackClient)
  : BaseHandler(logger, schedulerFactory, callbackClient), Rebus.Handlers.IHandleMessages<InvoiceVisibilityMessage>
{
  /// <summary>
  /// Metoda ustawiająca ziarnko.
  /// </summary>
  /// <param name="message">Wiadomość Rebus.</param>
  public async Task Handle(InvoiceVisibilityMessage message)
  {
    // The message is formatted through its ToString, so whatever that override prints lands in the
    // debug log.
    _logger.LogDebug($"Handle for {message}");

    // The base handler reports InvoiceVisibility_Queued and passes the scheduler and context in;
    // the status must match the visibility job triggered below.
    await QueuedMessageAsync(message, CallbackStatus.InvoiceVisibility_Queued, async (scheduler, context) =>
    {
      // The job is stored durably under its own key; its parameters are Hide, the KSeF number and
      // the reason, in that order.
      await scheduler.TriggerJob<VisibilityJob>(context, message.Hide, message.KsefReferenceNumber, message.Reason);
    });
  }
}
