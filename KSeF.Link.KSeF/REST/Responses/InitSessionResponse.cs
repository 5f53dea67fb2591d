using System.Text.Json.Serialization;
using KSeF.Link.KSeF.REST.Models;

namespace KSeF.Link.KSeF.REST.Responses;

/// <summary>
/// Represents the response for a successful interactive session initialization.
/// </summary>
public record InitSessionResponse
{
    /// <summary>
    /// Gets or sets the server timestamp when the session was initialized.
    /// </summary>
    /// <value>The timestamp indicating when the session was created on the KSeF server.</value>
    [JsonPropertyName("timestamp")]
    public required DateTime Timestamp { get; set; }

    /// <summary>
    /// Gets or sets the session reference number.
    /// </summary>
    /// <value>A unique identifier for the initialized session, used for session management and subsequent API calls.</value>
    [JsonPropertyName("referenceNumber")]
    public required string ReferenceNumber { get; set; }

    /// <summary>
    /// Gets or sets the session token details.
    /// </summary>
    /// <value>The session token information used for authenticating subsequent requests.</value>
    [JsonPropertyName("sessionToken")]
    public required SessionToken SessionToken { get; set; }
}
