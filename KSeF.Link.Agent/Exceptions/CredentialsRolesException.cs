using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Models;

namespace KSeF.Link.Agent.Exceptions;

/// <summary>
/// Credentials roles exception.
/// </summary>
public class CredentialsRolesException : KSeFLinkException
{
    /// <summary>
    /// Create new exception.
    /// </summary>
    /// <param name="error"></param>
    /// <param name="message"></param>
    public CredentialsRolesException(Error error, string message) : base(error, message)
    {
    }
}
