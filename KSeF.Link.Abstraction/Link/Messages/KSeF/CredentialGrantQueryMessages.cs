using KSeF.Link.Abstraction.KSeF.Models.Credential;

namespace KSeF.Link.Abstraction.Link.Messages.KSeF;

/// <summary>
/// Grant request: Permission is the operation and Params its arguments.
/// </summary>
public record CredentialGrantMessage : MessageBase
{
    /// <summary>
    /// Wykonywana operacja
    /// </summary>
    public CredentialPermission Permission { get; set; }
    /// <summary>
    /// Parametry operacji
    /// </summary>
    public CredentialPermissionParams Params { get; set; }

    /// <inheritdoc/>
    public override string ToString()
        => $"Permission: {Permission}; Params: {Params}; {base.ToString()}";
}

/// <summary>
/// Query request with the same shape as CredentialGrantMessage; the record type alone tells the two
/// apart.
/// </summary>
public record CredentialQueryMessage : MessageBase
{
    /// <summary>
    /// Wykonywana operacja
    /// </summary>
    public CredentialPermission Permission { get; set; }
    /// <summary>
    /// Parametry operacji
    /// </summary>
    public CredentialPermissionParams Params { get; set; }

    /// <inheritdoc/>
    public override string ToString()
        => $"Permission: {Permission}; Params: {Params}; {base.ToString()}";
}
