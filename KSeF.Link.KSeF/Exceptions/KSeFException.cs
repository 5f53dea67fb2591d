using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// KSeF base exception
  /// </summary>
  public abstract class KSeFException : KSeFLinkException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="error"></param>
    /// <param name="statusCode"></param>
    /// <param name="exception"></param>
    public KSeFException(Error error, HttpStatusCode statusCode, ExceptionDefinition exception)
       : base(error, error.ToString())
    {
      // Every field is copied from the service's exception definition, so a null definition or a
      // null detail list fails here with a NullReferenceException before the exception can be
      // thrown.
      StatusCode = statusCode;
      ServiceContext = exception.ServiceContext;
      ServiceCode = exception.ServiceCode;
      ServiceName = exception.ServiceName;
      Timestamp = exception.Timestamp;
      ReferenceNumber = exception.ReferenceNumber;
      // Details are materialised into a list so they stay fixed after the definition object
      // changes or is reused.
      Details = exception.ExceptionDetailList.Select(d => (d.ExceptionCode, d.ExceptionDescription)).ToList();
    }

    /// <summary>
    /// Status code
    /// </summary>
    public HttpStatusCode StatusCode { get; private set; }
    /// <summary>
    /// Service context
    /// </summary>
    public string ServiceContext { get; private set; }
    /// <summary>
    /// Service code
    /// </summary>
    public string ServiceCode { get; private set; }
    /// <summary>
    /// Service name
    /// </summary>
    public string ServiceName { get; private set; }
    /// <summary>
    /// Time stamp
    /// </summary>
    public DateTime Timestamp { get; private set; }
    /// <summary>
    /// Reference number
    /// </summary>
    public string ReferenceNumber { get; private set; }
    /// <summary>
    /// Detailed info
    /// </summary>
    public IEnumerable<(int Code, string Description)> Details { get; private set; }

    /// <summary>
    /// Get excetion details
    /// </summary>
    /// <returns></returns>
    public string GetExceptionDetails()
    {
      // Only descriptions are joined, with '|' between them and the error name on the first line;
      // codes are left out, so two details with the same text look alike.
      return $"{Error}\n{string.Join('|', Details.Select(d => d.Description))}";
    }
  }
}
