using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Common.Models.Callback;

namespace KSeF.Link.Agent.Abstraction;

/// <summary>
/// Defines methods for handling results.
/// </summary>
public interface IKSeFLinkResultPublisher 
{
    /// <summary>
    /// Handles the result asynchronously.
    /// </summary>
    /// <param name="callbackResult">The callback result.</param>
    /// <param name="callbackDetails">The callback details.</param>
    /// <param name="context">The KSeF Link context.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task PublishResultAsync(CallbackStatus callbackResult, Details callbackDetails, KSeFLinkContext context);
}
