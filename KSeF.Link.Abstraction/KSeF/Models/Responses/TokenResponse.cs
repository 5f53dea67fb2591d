namespace KSeF.Link.Abstraction.KSeF.Models.Responses;

/// <summary>
/// Represents the response from the KSeF token server.
/// </summary>
public record TokenResponse : ResponseBase
{
    /// <summary>
    /// Gets or sets the authorization token associated with the session.
    /// </summary>
    public string? AuthorisationToken { get; set; }
    /// <summary>
    /// Stays zero when the reply does not set it, as in SessionResponse.
    /// </summary>
    public int RolesMask { get; set; }
}
