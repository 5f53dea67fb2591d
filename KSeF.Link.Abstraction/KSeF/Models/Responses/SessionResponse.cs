using System;

namespace KSeF.Link.Abstraction.KSeF.Models.Responses;

/// <summary>
/// Represents the response from the KSeF server for the OpenOnlineSession method.
/// </summary>
public record SessionResponse : ResponseBase
{
    /// <summary>
    /// Gets or sets the session token associated with the session.
    /// </summary>
    public string? SessionToken { get; set; }
    /// <summary>
    /// Gets or sets the Taxpayer Identification Number (NIP) associated with the session.
    /// </summary>
    public string? Identifier { get; set; }
    /// <summary>
    /// Stays zero when the reply does not set it.
    /// </summary>
    public int RolesMask { get; set; }
    public Encryption? Encryption { get; set; }
    /// <summary>
    /// Non-nullable, so it reads DateTime.MinValue until something sets it.
    /// </summary>
    public DateTime LastUsed { get; set; }

    /// <summary>
    /// Prints the session token in plain text, so the result carries the credential wherever it is
    /// logged.
    /// </summary>
    public override string ToString()
    {
        return Encryption is null
            ? $"SessionToken: {SessionToken}; Identifier: {Identifier}; RolesMask: {RolesMask}"
            : $"SessionToken: {SessionToken}; Identifier: {Identifier}; RolesMask: {RolesMask}; Encryption: {Encryption}"; 
    }
}
