using System;

namespace KSeF.Link.Abstraction.KSeF.Models.Invoice;

/// <summary>
/// Basic invoice information.
/// </summary>
public record InvoiceHeader
{
    /// <summary>
    /// Optional unique invoice number assigned by the seller
    /// (the number must not have the format of an NIP or a natural person identification number;
    ///  the number must not be used to classify invoices from different business areas – other identifiers are used for this purpose,
    ///  e.g. the <see cref="KsefReferenceNumber"/> filed).
    /// </summary>
    /// <remarks>
    /// It can be any string, no restrictions. The standard only defines the maximum length.
    /// </remarks>
    public string InvoiceReferenceNumber { get; set; }

    /// <summary>
    /// Number assigned to the invoice in the KSeF system. It must be stored so that it can be used in the future to search for
    /// and identify invoices in the system.
    /// </summary>
    public string KsefReferenceNumber { get; set; }

    /// <summary>
    /// Invoice hash.
    /// </summary>
    public InvoiceHash InvoiceHash { get; set; }

    /// <summary>
    /// Invoicing date.
    /// </summary>
    public string InvoicingDate { get; set; }

    /// <summary>
    /// Invoice acquisition timestamp in KSeF.
    /// </summary>
    public DateTime AcquisitionTimestamp { get; set; }

    /// <summary>
    /// Entity who submitted the invoice.
    /// </summary>
    public SubjectBy SubjectBy { get; set; }

    /// <summary>
    /// Entity to whom it was issued.
    /// </summary>
    public SubjectTo SubjectTo { get; set; }

    /// <summary>
    /// Invoice amount minus VAT.
    /// </summary>
    public string Net { get; set; }

    /// <summary>
    /// Total VAT amount.
    /// </summary>
    public string Vat { get; set; }

    /// <summary>
    /// Total invoice amount.
    /// </summary>
    public string Gross { get; set; }

    /// <summary>
    /// Currency code as defined by the ISO 4217 standard.
    /// </summary>
    public string Currency { get; set; }
}
