using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// Credential query exception
  /// </summary>
  public class CredentialQueryException : KSeFException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="statusCode"></param>
    /// <param name="exception"></param>
    public CredentialQueryException(
      HttpStatusCode statusCode,
      ExceptionDefinition exception)
      : base(Error.KSeF_CredentialQuery, statusCode, exception)
    { }
  }
}
