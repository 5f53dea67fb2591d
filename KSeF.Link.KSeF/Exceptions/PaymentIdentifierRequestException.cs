using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// Payment identifier request exception 
  /// </summary>
  public class PaymentIdentifierRequestException : KSeFException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="statusCode"></param>
    /// <param name="exception"></param>
    public PaymentIdentifierRequestException(
      HttpStatusCode statusCode,
      ExceptionDefinition exception)
      : base(Error.KSeF_PaymentIdentifierRequest, statusCode, exception)
    { }
  }
}
