using System.Text.Json.Serialization;
using KSeF.Link.KSeF.REST.Models;

namespace KSeF.Link.KSeF.REST.Requests;

/// <summary>
/// Request model for showing an invoice that was previously marked as hidden.
/// </summary>
public record InvoiceVisibilityShowRequest
{
    /// <summary>
    /// Gets or sets the show request details.
    /// </summary>
    [JsonPropertyName("invoiceHideCancelationRequest")]
    public required InvoiceHideCancelationRequest ShowRequest { get; set; }
}
