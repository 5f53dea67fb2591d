/*
 * Deletes result webhooks with the requested Id from the writable Webhooks settings. It then
 * replies with an OperationResultResponse: success once the update returns, or failure carrying
 * the exception message.
 */
using Microsoft.Extensions.Logging;
using Rebus.Handlers;
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.Common.Models.Settings;
using KSeF.Link.Daemon.Models.Requests;
using KSeF.Link.Daemon.Models.Responses;
using System;
using KSeF.Link.Daemon.Common;

public sealed class RemoveResultWebhookRequestHandler(
    ILogger<RemoveResultWebhookRequestHandler> logger,
    AbstractHandler handler,
    IWritableOptions<Webhooks> options) : IHandleMessages<RemoveResultWebhookRequest>
{
    public async Task Handle(RemoveResultWebhookRequest message)
    {
        logger.LogInformation(Localization.HandleRequest_LogInformation, handler.GetBus());

        try
        {
            options.Update(o =>
            {
                // Removes the result webhooks whose Id matches exactly, including duplicates. A null
                // list or no match changes nothing and still succeeds.
                _ = o.ResultWebhooks?.RemoveAll(x => x.Id == message.Id);
            });

            // The success reply is sent only after Update has returned without throwing.
            await handler.GetBus().Reply(new OperationResultResponse { Success = true, ErrorMessage = null });
        }
        catch (Exception ex)
        {
            // If the success reply itself throws, this second reply reports that error.
            await handler.GetBus().Reply(new OperationResultResponse { ErrorMessage = ex.Message, Success = false });
        }
    }
}
