/*
 * Periodic status message from a sender, listing the identifiers it serves and its version.
 * Updated and Checksum can still be set after construction.
 */
using System.ComponentModel.DataAnnotations;

namespace KSeF.Link.Common.Models.Callback;

public class Heartbeat
{
    [Required]
    public string? Sender { get; init; }

    [Required]
    public string? Id { get; init; }

    [Required]
    public string? Namespace { get; init; }

    [Required]
    public DateTime Updated { get; set; }

    [Required]
    public string[] Identifiers { get; init; }

    [Required]
    public string? Version { get; init; }
    
    public string? Secret { get; init; }

    public string? Checksum { get; set; }

    /// <summary>
    /// The format gives time of day with four fraction digits and the offset, e.g.
    /// 14:05:09-1234+01:00. Version and Namespace are left out.
    /// </summary>
    public override string ToString() => $"SN: {Sender}, Id: {Id}, Secret: {Secret}, Updated: {Updated.ToString("HH:mm:ss-ffffzzz")}, Identifiers: {string.Join(',', Identifiers)}";
}
