using System.Text.Json.Serialization;
using KSeF.Link.KSeF.REST.Models;

namespace KSeF.Link.KSeF.REST.Requests;

/// <summary>
/// Request model for hiding an invoice with a specified reason.
/// </summary>
public record InvoiceVisibilityHideRequest
{
    /// <summary>
    /// Gets or sets the hide request details.
    /// </summary>
    [JsonPropertyName("invoiceHideRequest")]
    public required InvoiceHideRequest HideRequest { get; set; }
}
