/*
 * JSON model of a context, made up of its identifier, a typed full name and the roles held in it,
 * with each property mapped to a camelCase JSON name.
 */
using KSeF.Link.Abstraction.KSeF.Models;
using System.Text.Json.Serialization;

namespace KSeF.Link.KSeF.REST.Models;

public record Context()
{
    [JsonPropertyName("contextIdentifier")]
    public IdentifierDefinition ContextIdentifier { get; set; }
    [JsonPropertyName("contextName")]
    public ContextName ContextName { get; set; }
    /// <summary>
    /// The list starts out empty, so it is not null when the JSON omits the property.
    /// </summary>
    [JsonPropertyName("credentialsRoleList")]
    public IEnumerable<RoleDetails> CredentialsRoleList { get; set; } = new List<RoleDetails>();
}

public record ContextName()
{
    [JsonPropertyName("type")]
    public string Type { get; set; }
    [JsonPropertyName("fullName")]
    public string FullName { get; set; }
}
