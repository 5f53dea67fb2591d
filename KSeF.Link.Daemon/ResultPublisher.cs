/*
 * Delivers a finished result along two paths at once, a callback notification and a bus topic
 * publication named after the context's identifier, and waits for both. It also exposes the
 * underlying bus.
 */
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.Daemon.Models.Responses;
using Microsoft.Extensions.Logging;
using Rebus.Bus;

public sealed class ResultPublisher : IBusResultPublisher, IKSeFLinkResultPublisher
{
    private readonly ILogger<ResultPublisher> _logger;
    private readonly ICallbackNotifier _messagePublisher;
    private readonly IBus _serviceBusClient;

    public ResultPublisher(ILogger<ResultPublisher> logger, ICallbackNotifier messagePublisher,
        IBus serviceBusClient)
    {
        _logger = logger;
        _messagePublisher = messagePublisher;
        _serviceBusClient = serviceBusClient;
    }

    public IBus GetBus() => _serviceBusClient;

    public async Task PublishResultAsync(CallbackStatus status, KSeF.Link.Common.Models.Callback.Details details,
        KSeFLinkContext context)
    {
        _logger.LogDebug($"Publishing results for Identifier: {context.Identifier}, ResultId:{context.Id}, Status: {status}, Details: {details}");
        // The notify task is started but not awaited here, so it runs while the topic publication
        // is built and sent.
        var notifyTask = _messagePublisher.NotifyCallback(status, details, context);

        // The topic is context.Identifier, so only subscribers to that identifier receive this
        // result, and missing detail collections are sent as empty dictionaries.
        var publishTask = _serviceBusClient.Advanced.Topics.Publish(context.Identifier, new ResultResponse()
        {
            Identifier = context.Identifier,
            ResultId = context.Id,
            Status = status.ToString(),
            Details = new KSeF.Link.Daemon.Models.Responses.Details()
            {
                Info = details.Info != null ? new Dictionary<string, object>(details.Info) : new(),
                Files = details.Files != null ? new Dictionary<string, string>(details.Files) : new(),
                KsefErrors = details.KsefErrors != null ? new Dictionary<int, string>(details.KsefErrors) : new(),
                LinkErrors = details.LinkErrors != null ? new Dictionary<int, string>(details.LinkErrors) : new()
            }
        });

        // WhenAll waits for both tasks even if one fails, then rethrows the failure to the caller.
        await Task.WhenAll(notifyTask, publishTask);
    }
}
