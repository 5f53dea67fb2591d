/*
 * Wraps failures that carry no error body from the service as a KSeFException tagged
 * Error.KSeF_Api. It builds the ExceptionDefinition locally from the context and name it is given,
 * the current UTC time, and one detail holding the supplied text. ClientBase raises it when a
 * reply is missing or has status 405.
 */
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// API exception
  /// </summary>
  public class ApiException : KSeFException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="statusCode"></param>
    /// <param name="standardContext"></param>
    /// <param name="standardName"></param>
    /// <param name="details"></param>
    public ApiException(
      System.Net.HttpStatusCode statusCode,
      string standardContext,
      string standardName,
      string details)
      : base(
         Error.KSeF_Api,
            statusCode,
            new ExceptionDefinition()
            {
              ServiceContext = standardContext,
              ServiceName = standardName,
              Timestamp = DateTime.UtcNow,
              ExceptionDetailList =
              [
                new()
                {
                  // The detail code is a fixed constant, the same for every ApiException, and does
                  // not depend on the input.
                  ExceptionCode = 666,
                  ExceptionDescription = details
                }
              ]
            })
    { }
  }
}
