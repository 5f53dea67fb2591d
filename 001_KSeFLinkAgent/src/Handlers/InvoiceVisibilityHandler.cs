using KSeF.Link.Abstraction.Link.Messages.KSeF;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Quartz.Jobs.KSeF;
using KSeF.Link.Common.Extensions;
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

    // The base handler reports InvoiceVisibilityQueued and passes the scheduler and context in;
    // the status must match the visibility job triggered below.
    await QueuedMessageAsync(message, CallbackStatus.InvoiceVisibilityQueued, async (schedulertest, context) =>
    {
      // The job key is derived from the call's message id, so the visibility job has to be
      // registered under that same id.
      await schedulertest.TriggerJob(JobIdentifiers.InvoiceVisibility(context.CallContext.MessageId));
    });
  }
}
