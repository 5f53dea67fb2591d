/*
 * Replies to a bus request with the configured result webhooks copied into an array, read through
 * IOptionsSnapshot so the value is fixed for the current scope. Missing settings or a missing list
 * give a null array. A failure, unlike in the other handlers, is only logged and no reply is sent.
 */
using KSeF.Link.Common.Models.Settings;
using KSeF.Link.Daemon.Models.Requests;
using KSeF.Link.Daemon.Models.Responses;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Rebus.Handlers;

public sealed class ResultWebhooksHandler : IHandleMessages<GetResultWebhooksRequest>
{
    private readonly ILogger<ResultWebhooksHandler> _logger;
    private readonly AbstractHandler _linkContext;
    private readonly IOptionsSnapshot<Webhooks> _webhooks;

    public ResultWebhooksHandler(ILogger<ResultWebhooksHandler> logger, AbstractHandler linkContext, IOptionsSnapshot<Webhooks> webhooks)
    {
        _logger = logger;
        _linkContext = linkContext;
        _webhooks = webhooks;
    }

    public async Task Handle(GetResultWebhooksRequest message)
    {
        _logger.LogInformation($"{nameof(ResultWebhooksHandler)} triggered by {_linkContext.GetBus()}");

        try
        {
            await _linkContext.GetBus().Reply(new ResultWebhooksResponse
            {
                Webhooks = _webhooks.Value?.ResultWebhooks?.ToArray()
            });
        }
        catch (Exception exception)
        {
            // Logs through a message template, passing the exception as the argument.
            _logger.LogError("{Exception}", exception);
        }
    }
}
