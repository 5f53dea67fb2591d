using System.Text.Json.Serialization;

namespace KSeF.Link.KSeF.REST.Models;

/// <summary>
/// JSON model of a service error response: the service context, code and name, a timestamp, a
/// reference number, and a list of detail entries.
/// </summary>
public record ExceptionDefinition()
{
    [JsonPropertyName("serviceCtx")]
    public string ServiceContext { get; set; }
    [JsonPropertyName("serviceCode")]
    public string ServiceCode { get; set; }
    [JsonPropertyName("serviceName")]
    public string ServiceName { get; set; }
    [JsonPropertyName("timestamp")]
    public DateTime Timestamp { get; set; }
    [JsonPropertyName("referenceNumber")]
    public string ReferenceNumber { get; set; }
    /// <summary>
    /// The list starts out empty, so it is not null when the response omits the property.
    /// </summary>
    [JsonPropertyName("exceptionDetailList")]
    public IEnumerable<ExceptionDetail> ExceptionDetailList { get; set; } = new List<ExceptionDetail>();
}
