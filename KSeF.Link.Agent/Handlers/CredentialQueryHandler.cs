using KSeF.Link.Abstraction.Link.Messages.KSeF;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Jobs.Credential;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Quartz;

namespace KSeF.Link.Agent.Handlers;

/// <summary>
/// Obsługa wiadomości zlecenia pobrania uprawnień w systemie KSeF.
/// </summary>
/// <param name="logger" > Logowanie.</param>
/// <param name="schedulerFactory"> Wykorzystanie harmonogramu.</param>
/// <param name="callbackClient">Klient do komunikacji KSeF.Link.Start.</param>
public class CredentialQueryHandler(ILogger<CredentialQueryHandler> logger, ISchedulerFactory schedulerFactory, IKSeFLinkCallbackClient callbackClient)
  : BaseHandler(logger, schedulerFactory, callbackClient), Rebus.Handlers.IHandleMessages<CredentialQueryMessage>
{
  /// <summary>
  /// Metoda ustawiająca ziarnko dla pobrania uprawnień.
  /// </summary>
  /// <param name="message">Wiadomość Rebus.</param>
  public async Task Handle(CredentialQueryMessage message)
  {
    // The message is formatted through its ToString, so whatever that override prints lands in the
    // debug log.
    _logger.LogDebug($"Handle for {message}");

    // The base handler logs, reports the CredentialQuery_Queued status and hands this callback a
    // scheduler and context; the job is triggered only inside that callback.
    await QueuedMessageAsync(message, CallbackStatus.CredentialQuery_Queued, async (scheduler, context) =>
    {
      // The job is stored durably under its own key; the message's id travels in the context, so
      // the job's callbacks land on this request's result.
      await scheduler.TriggerJob<QueryJob>(context, message.GetCredentialQueryContext());
    });
  }
}
