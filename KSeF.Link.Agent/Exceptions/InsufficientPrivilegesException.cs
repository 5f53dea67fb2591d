using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Models;

namespace KSeF.Link.Agent.Exceptions;

/// <summary>
/// The stored session lacks the role a job needs.
/// </summary>
public class InsufficientPrivilegesException : KSeFLinkException
{
    /// <summary>
    /// Create new exception.
    /// </summary>
    /// <param name="identifier"></param>
    /// <param name="role"></param>
    public InsufficientPrivilegesException(string identifier, Role role)
        : base(Error.Agent_InsufficientPrivileges, $"Identifier {identifier} lacks role {role}.")
    {
    }
}
