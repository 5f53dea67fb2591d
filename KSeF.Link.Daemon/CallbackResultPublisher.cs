/*
 * Logs the link context's identifier, id, status and details at debug level, then forwards them to
 * the callback notifier.
 */
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;

public sealed class CallbackResultPublisher : IKSeFLinkResultPublisher
{
    private readonly ILogger<CallbackResultPublisher> _logger;
    private readonly ICallbackNotifier _callbackPublisher;

    public CallbackResultPublisher(ILogger<CallbackResultPublisher> logger, ICallbackNotifier callbackPublisher)
    {
        _logger = logger;
        _callbackPublisher = callbackPublisher;
    }

    public Task PublishResultAsync(CallbackStatus status, Details details, KSeFLinkContext linkContext)
    {
        _logger.LogDebug($"Identifier: {linkContext.Identifier}, Id: {linkContext.Id}, Status: {status}, Details: {details}");

        // The notifier's task is returned without awaiting, so its failures surface to whoever
        // awaits PublishResultAsync.
        return _callbackPublisher.NotifyCallback(status, details, linkContext);
    }
}
