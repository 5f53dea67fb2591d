using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// Payment get reference numbers exception
  /// </summary>
  public class PaymentGetReferenceNumbersException : KSeFException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="statusCode"></param>
    /// <param name="exception"></param>
    public PaymentGetReferenceNumbersException(
      HttpStatusCode statusCode,
      ExceptionDefinition exception)
      : base(Error.KSeF_PaymentGetReferenceNumbers, statusCode, exception)
    { }
  }
}
