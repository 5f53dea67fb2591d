using System.Text.Json.Serialization;
using KSeF.Link.KSeF.REST.Models;

namespace KSeF.Link.KSeF.REST.Responses;

/// <summary>
/// Represents an exception response returned by the KSeF API.
/// </summary>
public record ExceptionResponse
{
    /// <summary>
    /// Gets or sets the exception details.
    /// </summary>
    /// <value>
    /// The exception information including service context and detailed exception data.
    /// </value>
    [JsonPropertyName("exception")]
    public required ExceptionDefinition Exception { get; set; }
}
