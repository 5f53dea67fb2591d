using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// Revoke exception
  /// </summary>
  public class CredentialRevokeException : KSeFException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="statusCode"></param>
    /// <param name="exception"></param>
    public CredentialRevokeException(
      HttpStatusCode statusCode,
      ExceptionDefinition exception)
      : base(Error.KSeF_CredentialRevoke, statusCode, exception)
    { }
  }
}
