using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Responses;

namespace KSeF.Link.Agent.Abstraction;

/// <summary>
/// Represents the KSeF session manager.
/// </summary>
public interface IKSeFSessionManager
{
    /// <summary>
    /// Gets the KSeF client.
    /// </summary>
    IKSeFClient KsefClient { get; }

    /// <summary>
    /// Gets the session token asynchronously.
    /// </summary>
    /// <param name="role">The selected role for the session.</param>
    /// <returns>The session envelope containing the session token.</returns>
    Task<SessionResponse?> GetSessionTokenAsync(Role role);

    /// <summary>
    /// Deletes the session token asynchronously.
    /// </summary>
    /// <returns>The session envelope containing the session token.</returns>
    Task<SessionResponse?> DeleteSessionTokenAsync();
}
