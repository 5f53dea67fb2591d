using KSeF.Link.Abstraction.Link.Messages.KSeF;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Jobs.Invoice;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Quartz;

namespace KSeF.Link.Agent.Handlers;

/// <summary>
/// Obsługa wiadomości zlecenia pobrania faktur.
/// </summary>
/// <param name="logger" > Logowanie.</param>
/// <param name="schedulerFactory"> Wykorzystanie harmonogramu.</param>
/// <param name="callbackClient">Klient do komunikacji KSeF.Link.Start.</param>
public class InvoiceGetHandler(ILogger<InvoiceGetHandler> logger, ISchedulerFactory schedulerFactory, IKSeFLinkCallbackClient callbackClient)
  : BaseHandler(logger, schedulerFactory, callbackClient), Rebus.Handlers.IHandleMessages<InvoiceGetMessage>
{
  /// <summary>
  /// Metoda ustawiająca ziarnko.
  /// </summary>
  /// <param name="message">Wiadomość Rebus.</param>
  public async Task Handle(InvoiceGetMessage message)
  {
    // The message is formatted through its ToString, so whatever that override prints lands in the
    // debug log.
    _logger.LogDebug($"Handle for {message}");

    // The base handler reports InvoiceGet_Queued and passes the scheduler and context into this
    // callback, which only triggers the job.
    await QueuedMessageAsync(message, CallbackStatus.InvoiceGet_Queued, async (scheduler, context) =>
    {
      // The job is stored durably under its own key; the message's id travels in the context, so
      // fetch jobs of separate requests report to their own results.
      await scheduler.TriggerJob<GetJob>(context, message.KsefReferenceNumber);
    });
  }
}
