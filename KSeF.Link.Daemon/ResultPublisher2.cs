using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Common.Models.Callback;
using Microsoft.Extensions.Logging;

/// <summary>
/// Logs the result at debug level and passes it unchanged to the callback notifier.
/// </summary>
public sealed class ResultPublisher2 : IKSeFLinkResultPublisher
{
    private readonly ILogger<ResultPublisher2> _logger;
    private readonly ICallbackNotifier _callbackPublisher;

    public ResultPublisher2(ILogger<ResultPublisher2> logger, ICallbackNotifier callbackPublisher)
    {
        _logger = logger;
        _callbackPublisher = callbackPublisher;
    }

    public Task PublishResultAsync(CallbackStatus status, Details details, KSeFLinkContext linkContext)
    {
        _logger.LogDebug($"Identifier: {linkContext.Identifier}, Id: {linkContext.Id}, Status: {status}, Details: {details}");

        return _callbackPublisher.NotifyCallback(status, details, linkContext);
    }
}
