using KSeF.Link.Abstraction.KSeF.Models.Credential;

namespace KSeF.Link.Agent.Models.Contexts;

/// <summary>
/// Kntext pro CredentialGrantJob
/// </summary>
public record CredentialGrantContext
{
	/// <summary>
	/// Oprávnění
	/// </summary>
	public CredentialPermission Permission { get; set; } = CredentialPermission.ByIdentifier;
	/// <summary>
	/// Parametry
	/// </summary>
	public CredentialPermissionParams? Params { get; set; }

	/// <summary>
	/// Textová reprezentace
	/// </summary>
	public override string ToString() => $"Permission: {Permission}, Params: {Params}";
}

/// <summary>
/// Kontext pro dotaz na oprávnění
/// </summary>
public record CredentialQueryContext
{
	/// <summary>
	/// Oprávnění
	/// </summary>
	public CredentialPermission Permission { get; set; }
	/// <summary>
	/// Parametry
	/// </summary>
	public CredentialPermissionParams? Params { get; set; }

	/// <summary>
	/// Textová reprezentace
	/// </summary>
	public override string ToString() => $"Permission: {Permission}, Params: {Params}";
}

/// <summary>
/// Kontext pro odebrání oprávnění
/// </summary>
public record CredentialRevokeContext
{
	/// <summary>
	/// Oprávnění
	/// </summary>
	public CredentialPermission Permission { get; set; } = CredentialPermission.ByIdentifier;
	/// <summary>
	/// Parametry
	/// </summary>
	public CredentialPermissionParams? Params { get; set; }

	/// <summary>
	/// Textová reprezentace
	/// </summary>
	public override string ToString() => $"Permission: {Permission}, Params: {Params}";
}
