using System.Text.Json.Serialization;
using KSeF.Link.KSeF.REST.Models;

namespace KSeF.Link.KSeF.REST.Requests;

/// <summary>
/// Request model for revoking certificates with a list of thumbprints.
/// </summary>
public record CredentialRevokeRequest
{
    /// <summary>
    /// Gets or sets the list of certificate thumbprints to revoke.
    /// </summary>
    [JsonPropertyName("revokeCredentials")]
    public required CredentialAlter RevokeCredentials { get; set; }
}
