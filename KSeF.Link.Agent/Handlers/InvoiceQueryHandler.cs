using KSeF.Link.Abstraction.Link.Messages.KSeF;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Jobs.Invoice;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Quartz;

namespace KSeF.Link.Agent.Handlers;

/// <summary>
/// Obsługa wiadomości zlecenia pobrania zapytania o faktury.
/// </summary>
/// <param name="logger" > Logowanie.</param>
/// <param name="schedulerFactory"> Wykorzystanie harmonogramu.</param>
/// <param name="callbackClient">Klient do komunikacji KSeF.Link.Start.</param>
public class InvoiceQueryHandler(ILogger<InvoiceQueryHandler> logger, ISchedulerFactory schedulerFactory, IKSeFLinkCallbackClient callbackClient)
  : BaseHandler(logger, schedulerFactory, callbackClient), Rebus.Handlers.IHandleMessages<InvoiceQueryMessage>
{
  /// <summary>
  /// Metoda ustawiająca ziarnko.
  /// </summary>
  /// <param name="message">Wiadomość Rebus.</param>
  public async Task Handle(InvoiceQueryMessage message)
  {
    // The message is formatted through its ToString, so whatever that override prints lands in the
    // debug log.
    _logger.LogDebug($"Handle for {message}");

    // The base handler reports InvoiceQuery_Queued and passes the scheduler and context in; the
    // status and job kind below must stay paired.
    await QueuedMessageAsync(message, CallbackStatus.InvoiceQuery_Queued, async (scheduler, context) =>
    {
      // The job is stored durably under its own key; the query context built from the message is
      // its only parameter.
      await scheduler.TriggerJob<QueryStartJob>(context, message.GetInvoiceQueryContext());
    });
  }
}
