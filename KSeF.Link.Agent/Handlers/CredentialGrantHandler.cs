using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Messages;
using KSeF.Link.Abstraction.Link.Messages.KSeF;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Jobs.All;
using KSeF.Link.Agent.Jobs.Credential;
using Microsoft.Extensions.Logging;
using Quartz;
using Rebus.Handlers;
using System.Threading.Tasks;

namespace KSeF.Link.Agent.Handlers;

/// <summary>
/// Credential grant message handler.
/// </summary>
public class CredentialGrantHandler : BaseHandler, IHandleMessages<CredentialGrantMessage>
{
    /// <summary>
    /// Create new credential grant message handler.
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="schedulerFactory"></param>
    /// <param name="callbackClient"></param>
    public CredentialGrantHandler(
        ILogger<CredentialGrantHandler> logger, ISchedulerFactory schedulerFactory,
        IKSeFLinkCallbackClient callbackClient
    )
    : base(logger, schedulerFactory, callbackClient)
    {
    }

    /// <summary>
    /// Handle message.
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public async Task Handle(CredentialGrantMessage message)
    {
        _logger.LogDebug($"Handling credential grant message: {message}");
        //queued message operation
        await QueuedMessageAsync(message, Common.Models.Callback.CallbackStatus.CredentialGrant_Queued,
            (scheduler, context) =>
                scheduler.TriggerJob<GrantJob>(context, message.GetCredentialGrantContext())
        );
    }
}
