using KSeF.Link.Abstraction.Link.Messages.KSeF;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Jobs.Credential;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;
using Quartz;

namespace KSeF.Link.Agent.Handlers;

/// <summary>
/// Obsługa wiadomości zlecenia odebrania uprawnień w systemie KSeF.
/// </summary>
/// <param name="logger" > Logowanie.</param>
/// <param name="schedulerFactory"> Wykorzystanie harmonogramu.</param>
/// <param name="callbackClient">Klient do komunikacji KSeF.Link.Start.</param>
public class CredentialRevokeHandler(ILogger<CredentialRevokeHandler> logger, ISchedulerFactory schedulerFactory, IKSeFLinkCallbackClient callbackClient)
  : BaseHandler(logger, schedulerFactory, callbackClient), Rebus.Handlers.IHandleMessages<CredentialRevokeMessage>
{
  /// <summary>
  /// Metoda ustawiająca ziarnko.
  /// </summary>
  /// <param name="message">Wiadomość Rebus.</param>
  public async Task Handle(CredentialRevokeMessage message)
  {
    // The message is formatted through its ToString, so whatever that override prints lands in the
    // debug log.
    _logger.LogDebug($"Handle for {message}");

    // The base handler reports CredentialRevoke_Queued before or around running this callback; the
    // status must match the revoke job triggered below.
    await QueuedMessageAsync(message, CallbackStatus.CredentialRevoke_Queued, async (scheduler, context) =>
    {
      // The job is stored durably under its own key; the revoke context built from the message is
      // its only parameter.
      await scheduler.TriggerJob<RevokeJob>(context, message.GetCredentialRevokeContext());
    });
  }
}
