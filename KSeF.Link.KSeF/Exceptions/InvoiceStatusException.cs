using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// Invoice status exception
  /// </summary>
  public class InvoiceStatusException : KSeFException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="statusCode"></param>
    /// <param name="exception"></param>
    public InvoiceStatusException(
      HttpStatusCode statusCode,
      ExceptionDefinition exception)
      : base(Error.KSeF_InvoiceStatus, statusCode, exception)
    { }
  }
}
