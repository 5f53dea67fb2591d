using System.Text.Json.Serialization;
using KSeF.Link.KSeF.REST.Models;

namespace KSeF.Link.KSeF.REST.Requests;

/// <summary>
/// Request model for revoking a token by its reference number.
/// </summary>
public record CredentialRevokeTokenRequest
{
    /// <summary>
    /// Gets or sets the token details to revoke.
    /// </summary>
    [JsonPropertyName("revokeToken")]
    public required TokenDetails RevokeToken { get; set; }
}
