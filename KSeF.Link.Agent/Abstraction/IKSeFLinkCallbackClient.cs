/*
 * Declares the agent's outbound calls: queue-name lookup, status callbacks, file uploads returning
 * a string, and heartbeats carrying link details and identifiers.
 */
using KSeF.Link.Agent.Models;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Common.Models.Callback;

namespace KSeF.Link.Agent.Abstraction;

public interface IKSeFLinkCallbackClient
{
    Task<string> GetQueueNameAsync();

    Task<bool> CallbackAsync(CallbackStatus status, Details details, KSeFLinkContext context);

    Task<string> FileAsync(string fileName, string content, string contentType, KSeFLinkContext context);

    Task<bool> HeartbeatAsync(LinkDetails linkDetails, string[] identifiers);
}
