using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// Grant exception
  /// </summary>
  public class CredentialGrantException : KSeFException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="statusCode"></param>
    /// <param name="exception"></param>
    public CredentialGrantException(
      HttpStatusCode statusCode,
      ExceptionDefinition exception)
      : base(Error.KSeF_CredentialGrant, statusCode, exception)
    { }
  }
}
