/*
 * Pairs a credentials identifier with an array of role details under the JSON names shown.
 */
using KSeF.Link.Abstraction.KSeF.Models;
using System.Text.Json.Serialization;

namespace KSeF.Link.KSeF.REST.Models;

public record CredentialAlter()
{
    [JsonPropertyName("credentialsIdentifier")]
    public IdentifierDefinition CredentialsIdentifier { get; set; }
    [JsonPropertyName("credentialsRoleList")]
    public RoleDetails[] CredentialsRoleList { get; set; }
}
