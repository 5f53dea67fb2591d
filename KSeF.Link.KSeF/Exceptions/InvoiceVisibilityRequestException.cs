using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// Invoice visibility request exception
  /// </summary>
  public class InvoiceVisibilityRequestException : KSeFException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="statusCode"></param>
    /// <param name="exception"></param>
    public InvoiceVisibilityRequestException(
      HttpStatusCode statusCode,
      ExceptionDefinition exception)
      : base(Error.KSeF_InvoiceVisibility, statusCode, exception)
    { }
  }
}
