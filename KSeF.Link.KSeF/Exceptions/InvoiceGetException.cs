using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// Invoice get exception
  /// </summary>
  public class InvoiceGetException : KSeFException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="statusCode"></param>
    /// <param name="exception"></param>
    public InvoiceGetException(
      HttpStatusCode statusCode,
      ExceptionDefinition exception)
      : base(Error.KSeF_InvoiceGet, statusCode, exception)
    { }
  }
}
