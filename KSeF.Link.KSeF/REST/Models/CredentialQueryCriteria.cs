/*
 * Describes credential query criteria as a small record hierarchy. The abstract base holds the two
 * result-type settings with their defaults, and each subclass fixes the "type" value written to
 * JSON. The Id variant also carries the identifier of the credentials being queried.
 */
using System.Text.Json.Serialization;

namespace KSeF.Link.KSeF.REST.Models;

#pragma warning disable CA1054 // URI-like parameters should not be strings
/// <summary>
/// Without a type discriminator, these attributes make a value typed as the base serialize with its
/// runtime subclass's properties, such as credentialsIdentifier, and no extra metadata field is
/// written.
/// </summary>
[JsonDerivedType(typeof(CredentialQueryCriteriaAll))]
[JsonDerivedType(typeof(CredentialQueryCriteriaId))]
public abstract record CredentialQueryCriteriaBase()
{
    [JsonPropertyName("type")]
    public abstract string Type { get; }
    /// <summary>
    /// Unless they are set, requests ask for "OwnRoles" scope and "Person" type results.
    /// </summary>
    [JsonPropertyName("queryCredentialsScopeResultType")]
    public string QueryCredentialsScopeResultType { get; set; } = "OwnRoles";
    [JsonPropertyName("queryCredentialsTypeResultType")]
    public string QueryCredentialsTypeResultType { get; set; } = "Person";
}

public record CredentialQueryCriteriaAll() : CredentialQueryCriteriaBase()
{
    [JsonPropertyName("type")]
    public override string Type => "CredentialsRoleInitial";
}

public record CredentialQueryCriteriaId() : CredentialQueryCriteriaBase()
{
    [JsonPropertyName("type")]
    public override string Type => "CredentialsRoleOnBehalfOfContextRole";
    [JsonPropertyName("credentialsIdentifier")]
    public IdentifierDefinition? CredentialsIdentifier { get; set; }
}
