using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Common.Models.Settings;
using KSeF.Link.Daemon.Models;
using KSeF.Link.Daemon.Models.Requests;
using KSeF.Link.Daemon.Models.Responses;
using Rebus.Handlers;

/// <summary>
/// Handles ResultCallbackURL changes request
/// </summary>
/// <param name="logger">Logger</param>
/// <param name="bus">Bus</param>
/// <param name="webhooks">Webhooks</param>
public sealed class AddResultWebhookHandler(ILogger<AddResultWebhookHandler> logger, AbstractHandler bus, IWritableOptions<KSeF.Link.Common.Models.Settings.Webhooks> webhooks) : IHandleMessages<AddResultWebhookRequest>
{
    private readonly ILogger<AddResultWebhookHandler> _logger = logger;
    private readonly AbstractHandler _bus = bus;
    private readonly IWritableOptions<KSeF.Link.Common.Models.Settings.Webhooks> _webhooks = webhooks;

    /// <summary>
    /// Handles the ResultCallbackURL changes request by updating the configuration and replying with the operation result.
    /// </summary>
    /// <param name="message">ResultCallbackURL changes request</param>
    public async Task Handle(AddResultWebhookRequest message)
    {
        // Logs the bus instance on every request, before any validation.
        _logger.LogInformation($"Bus {_bus.GetBus()} - {nameof(AddResultWebhookHandler)} - on request");
        try
        {
            // update webhook
            if (message.Webhook != null)
            {
                // The webhook replaces any with the same Id, so adding again updates it.
                _webhooks.Update(opt =>
                {
                    opt.ResultWebhooks ??= [];
                    opt.ResultWebhooks.RemoveAll(x => x.Id == message.Webhook.Id);
                    opt.ResultWebhooks.Add(message.Webhook);
                });
            }
            // A success reply is sent even when the request carries no Webhook, so the caller
            // cannot tell an applied change from a no-op.
            await _bus.GetBus().Reply(new OperationResultResponse { Success = true, ErrorMessage = null });
        }
        catch(Exception ex) 
        {
            // Any exception from the update or from the first reply is reported back as a failed
            // result with only the exception message, instead of being rethrown to the bus.
            await _bus.GetBus().Reply(new OperationResultResponse { Success = false, ErrorMessage = ex.Message });
        }
    }
}
