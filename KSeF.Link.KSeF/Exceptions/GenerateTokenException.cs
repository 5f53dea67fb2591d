using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// Generate token exception
  /// </summary>
  public class GenerateTokenException : KSeFException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="statusCode"></param>
    /// <param name="exception"></param>
    public GenerateTokenException(
      HttpStatusCode statusCode,
      ExceptionDefinition exception)
      : base(Error.KSeF_GenerateToken, statusCode, exception)
    { }
  }
}
