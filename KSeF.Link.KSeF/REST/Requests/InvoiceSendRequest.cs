using System.Text.Json.Serialization;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.KSeF.REST.Models;

namespace KSeF.Link.KSeF.REST.Requests;

/// <summary>
/// Represents a request to send a KSeF invoice.
/// </summary>
/// <remarks>
/// According to the KSeF API specification, the request requires an InvoiceHashDefinition
/// with the hash of the encrypted invoice, and an InvoicePayload containing the encrypted
/// invoice data and encryption metadata.
/// </remarks>
public record InvoiceSendRequest
{
    /// <summary>
    /// Gets or sets the hash definition containing hash value and file size of the encrypted invoice.
    /// </summary>
    /// <value>
    /// An <see cref="InvoiceHashDefinition"/> containing the hash and size of the encrypted invoice file.
    /// </value>
    /// <remarks>
    /// This object provides integrity verification capabilities for the encrypted invoice
    /// and is used by KSeF to validate the file size and hash during processing.
    /// </remarks>
    [JsonPropertyName("invoiceHash")]
    public InvoiceHashDefinition InvoiceHash { get; set; }

    /// <summary>
    /// Gets or sets the payload containing encrypted invoice data and encryption metadata.
    /// </summary>
    /// <value>
    /// An <see cref="InvoicePayload"/> containing the encrypted invoice and encryption keys.
    /// </value>
    /// <remarks>
    /// This object contains all the necessary components for secure transmission to KSeF,
    /// including the encrypted invoice data and the encryption keys required for decryption.
    /// </remarks>
    [JsonPropertyName("invoicePayload")]
    public InvoicePayload InvoicePayload { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvoiceSendRequest"/> class.
    /// </summary>
    /// <param name="invoice">The encrypted invoice.</param>
    /// <param name="encryption">Encryption key and initialization vector used for invoice encryption.</param>
    public InvoiceSendRequest(string invoice, Encryption encryption)
    {
        // The bytes are produced once and shared, so the hash definition and the payload are built
        // from the same data and cannot disagree.
        var invoiceBytes = invoice.GetBytes();
        InvoiceHash = new InvoiceHashDefinition(invoiceBytes);
        InvoicePayload = new InvoicePayload(invoiceBytes, encryption);
    }

    /// <summary>
    /// Copy constructor for record type.
    /// </summary>
    /// <param name="original">The original instance to copy from.</param>
    protected InvoiceSendRequest(InvoiceSendRequest original)
    {
        // A `with` expression on this record calls this constructor. Because it is written by
        // hand, any property added to the record must also be copied here, or `with` copies will
        // leave it unset.
        InvoiceHash = original.InvoiceHash;
        InvoicePayload = original.InvoicePayload;
    }
}
