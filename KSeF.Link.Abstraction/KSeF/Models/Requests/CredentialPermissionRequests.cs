using KSeF.Link.Abstraction.KSeF.Models.Credential;

namespace KSeF.Link.Abstraction.KSeF.Models.Requests;

/// <summary>
/// Defines parameters to request permissions related to credentials.
/// </summary>
public record CredentialPermissionRequests
{
    /// <summary>
    /// Specifies the type of permission being requested for credential management.
    /// </summary>
    public CredentialPermission Permission { get; set; }
    /// <summary>
    /// Optional, so it may stay null for permissions that take no parameters.
    /// </summary>
    public CredentialPermissionParams? PermissionParams { get; set; }
    /// <summary>
    /// Starts as "all"; setting null overrides this default rather than restoring it.
    /// </summary>
    public string? CredentialTypeResultType  { get; set; } = "all";
}
