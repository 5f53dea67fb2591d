namespace KSeF.Link.Abstraction.KSeF.Models.Invoice;

/// <summary>
/// Represents the SHA hash algorithm configuration with encoding details.
/// </summary>
public record HashSHA
{
    /// <summary>
    /// Gets or sets the hash algorithm used for generating cryptographic hashes.
    /// </summary>
    public string? Algorithm { get; set; }
    /// <summary>
    /// Gets or sets the encoding method used for data processing.
    /// </summary>
    public string? Encoding { get; set; }
    /// <summary>
    /// Kept as text in the form named by Encoding, not as raw bytes.
    /// </summary>
    public string? Value { get; set; }
}
