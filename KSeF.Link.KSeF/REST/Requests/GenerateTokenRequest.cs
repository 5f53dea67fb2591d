using System.Text.Json.Serialization;
using KSeF.Link.KSeF.REST.Models;

namespace KSeF.Link.KSeF.REST.Requests;

/// <summary>
/// Request model for generating a new token with specified permissions and scopes.
/// </summary>
public record GenerateTokenRequest
{
    /// <summary>
    /// Gets or sets the token generation parameters.
    /// </summary>
    [JsonPropertyName("generateToken")]
    public required GenerateToken GenerateToken { get; set; }
}
