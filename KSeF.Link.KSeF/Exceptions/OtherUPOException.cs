using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// Other UPO exception
  /// </summary>
  public class OtherUPOException : KSeFException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="statusCode"></param>
    /// <param name="exception"></param>
    public OtherUPOException(
      HttpStatusCode statusCode,
      ExceptionDefinition exception)
      : base(Error.KSeF_OtherUPO, statusCode, exception)
    { }
  }
}
