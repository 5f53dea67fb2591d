using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Models;

namespace KSeF.Link.Agent.Exceptions;

/// <summary>
/// Missing credentials exception.
/// </summary>
public class MissingCredentialsException : KSeFLinkException
{
    /// <summary>
    /// Create new exception.
    /// </summary>
    /// <param name="message"></param>
    public MissingCredentialsException(string message) : base(Error.Agent_MissingCredentials, message)
    {
    }
}
