using KSeF.Link.Abstraction.KSeF.Models.Credential;

namespace KSeF.Link.Abstraction.KSeF.Models.Responses;
/// <summary>
/// CredentialsList has no default, so it is null until the response fills it.
/// </summary>
public record CredentialQueryResponse() : ResponseBase
{
    /// <summary>
    /// Lista uprawnień przypisanych danemu podmiotowi.
    /// </summary>
    public Credential.Credential[] CredentialsList { get; set; }
}
