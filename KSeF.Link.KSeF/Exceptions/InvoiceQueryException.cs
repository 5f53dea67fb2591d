using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// Invoice query exception
  /// </summary>
  public class InvoiceQueryException : KSeFException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="statusCode"></param>
    /// <param name="exception"></param>
    public InvoiceQueryException(
      HttpStatusCode statusCode,
      ExceptionDefinition exception)
      : base(Error.KSeF_InvoiceQuery, statusCode, exception)
    { }
  }
}
