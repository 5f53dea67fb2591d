/*
 * Request bodies that wrap model types under fixed JSON property names for the authorisation
 * challenge and credential grant calls.
 */
using KSeF.Link.KSeF.REST.Models;
using System.Text.Json.Serialization;

namespace KSeF.Link.KSeF.REST.Requests
{
    public record AuthorisationChallengeRequest {
        [JsonPropertyName("contextIdentifier")]
        public IdentifierDefinition ContextIdentifier { get; set; }
    }
    public record CredentialGrantRequest {
        [JsonPropertyName("grantCredentials")]
        public CredentialAlter GrantCredentials { get; set; }
    }
}
