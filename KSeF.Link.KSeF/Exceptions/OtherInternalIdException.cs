using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// Other internal id exception
  /// </summary>
  public class OtherInternalIdException : KSeFException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="statusCode"></param>
    /// <param name="exception"></param>
    public OtherInternalIdException(
      HttpStatusCode statusCode,
      ExceptionDefinition exception)
      : base(Error.KSeF_OtherInternalId, statusCode, exception)
    { }
  }
}
