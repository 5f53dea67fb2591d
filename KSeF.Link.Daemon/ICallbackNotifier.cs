/*
 * Declares one asynchronous call taking a callback status, details and context.
 */
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Common.Models.Callback;

public interface ICallbackNotifier
{
    Task NotifyCallback(CallbackStatus status, Details details, KSeFLinkContext context);
}
