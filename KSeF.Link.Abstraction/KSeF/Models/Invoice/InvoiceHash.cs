namespace KSeF.Link.Abstraction.KSeF.Models.Invoice;

/// <summary>
/// Represents the hash and file size information for an invoice.
/// </summary>
public record InvoiceHash
{
    /// <summary>
    /// Nullable, so a reply may give only FileSize with no hash.
    /// </summary>
    public HashSHA? HashSHA { get; set; }
    /// <summary>
    /// Gets or sets the size of the invoice file in bytes.
    /// </summary>
    public int FileSize { get; set; }
}
