/*
 * Reports an unsupported KSeFEnvironment as a KSeFException tagged Error.Agent_BadEnvironment. No
 * HTTP call is involved, so the status is fixed at Continue and only the detail list is filled.
 */
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using System.Net;

namespace KSeF.Link.KSeF.Exceptions
{
  /// <summary>
  /// Bad environment exception
  /// </summary>
  public class BadEnvironmentException : KSeFException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="environment"></param>
    public BadEnvironmentException(KSeFEnvironment environment)
      : base(Error.Agent_BadEnvironment, HttpStatusCode.Continue, new ExceptionDefinition()
      {
        ExceptionDetailList =
        [
          new()
          {
            // The single detail stores the enum's numeric value as its code and the enum's name as
            // its description.
            ExceptionCode = (int)environment,
            ExceptionDescription = $"{environment}"
          }
        ]
      })
    { }
  }
}
