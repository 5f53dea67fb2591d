using System;

namespace KSeF.Link.Abstraction.KSeF.Models;

/// <summary>
/// Every property is nullable and settable, so an absent role element leaves fields null rather
/// than failing; RoleType and CredentialsAssignmentType are plain strings, so values outside the
/// listed ones pass through unchecked.
/// </summary>
public record RoleDetails()
{
    /// <summary>
    /// Wartość atrybutu xsi:type
    /// </summary>
    public string? Type { get; set; }

    /// <summary>
    /// Typ roli.
    /// Dopuszczalne wartości: Owner, Tax consultant, Employee, Commissioner, Court bailiff, Local government unit, Local government submitter
    /// </summary>
    public string? RoleType { get; set; }

    /// <summary>
    /// Opis roli.
    /// </summary>
    public string? RoleDescription { get; set; }

    /// <summary>
    /// Data nadania lub aktualizacji roli.
    /// </summary>
    public DateTime? StartTimestamp { get; set; }

    /// <summary>
    /// Rodzaj nadania uprawnień.
    /// Dostępne wartości: DelegatedByParent, DelegatedToEntity, SelfAssigned
    /// </summary>
    public string? CredentialsAssignmentType { get; set; }

    /// <summary>
    /// Identyfikator organu administracji publicznej, który nadał lub zaktualizował uprawnienia dla podmiotu, w przypadku uprawnień nadanych przez podatnika dla przedstawiciela i jego pracowników.
    /// </summary>
    public IdentifierDetails? RoleAssigningAuthorIdentifier { get; set; }
}
