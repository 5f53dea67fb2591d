/*
 * Describes a file delivered with a callback. Its required fields are marked for DataAnnotations
 * validation, while Content and Checksum are optional.
 */
using System.ComponentModel.DataAnnotations;

namespace KSeF.Link.Common.Models.Callback;

public class File
{
    [Required]
    public string? Sender { get; init; }

    [Required]
    public string? Id { get; init; }
    
    [Required]
    public string? Namespace { get; init; }

    [Required]
    public string? Secret { get; init; }

    [Required]
    public string? Identifier { get; init; }

    [Required]
    public string? Filename { get; init; }

    [Required]
    public string? ContentType { get; init; }

    public string? Content { get; init; }
    
    public string? Checksum { get; set; }

    /// <summary>
    /// Logs a hash computed from Content by the Sha256 extension, not the stored Checksum, and
    /// leaves the Content itself out.
    /// </summary>
    public override string ToString() => $"SN: {Sender}, Id: {Id}, NS: {Namespace}, Secret: {Secret}, Identifier: {Identifier}, Filename: {Filename}, ContentType: {ContentType}, Checksum: {this.Content.Sha256()}";
}
