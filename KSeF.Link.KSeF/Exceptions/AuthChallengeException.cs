using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// Challenge authentication exception
  /// </summary>
  public class AuthChallengeException : KSeFException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="statusCode"></param>
    /// <param name="exception"></param>
    public AuthChallengeException(
      HttpStatusCode statusCode,
      ExceptionDefinition exception)
      : base(Error.KSeF_AuthChallenge, statusCode, exception)
    { }
  }
}
