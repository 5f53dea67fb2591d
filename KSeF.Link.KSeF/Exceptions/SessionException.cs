using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// Session exception
  /// </summary>
  public class SessionException : KSeFException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="statusCode"></param>
    /// <param name="exception"></param>
    public SessionException(
      HttpStatusCode statusCode,
      ExceptionDefinition exception)
      : base(Error.KSeF_Session, statusCode, exception)
    { }
  }
}
