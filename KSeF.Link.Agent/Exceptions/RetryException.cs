using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Models;

namespace KSeF.Link.Agent.Exceptions;

/// <summary>
/// Retry exception.
/// </summary>
public class RetryException : KSeFLinkException
{
    /// <summary>
    /// Retry custom delay.
    /// </summary>
    public int? RetrySeconds { get; set; }

    /// <summary>
    /// Create new exception.
    /// </summary>
    public RetryException() : base(Error.Agent_Retry,
            "KSeF.Link agent job has been sheduled for retry execution."
        ){ }

    /// <summary>
    /// Create new exception with a custom retry delay.
    /// </summary>
    public RetryException(int retrySeconds) : this() { RetrySeconds = retrySeconds; }
}
