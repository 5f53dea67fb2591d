using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// Invoice send exception
  /// </summary>
  public class InvoiceSendException : KSeFException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="statusCode"></param>
    /// <param name="exception"></param>
    public InvoiceSendException(
      HttpStatusCode statusCode,
      ExceptionDefinition exception)
      : base(Error.KSeF_InvoiceSend, statusCode, exception)
    { }
  }
}
