using System.Text.Json.Serialization;

namespace KSeF.Link.KSeF.REST.Requests;

/// <summary>
/// Request model for checking if a payment is fulfilled.
/// </summary>
public record PaymentIdentifierRequest
{
    /// <summary>
    /// Gets or sets the list of invoice reference numbers to check for payment fulfillment.
    /// </summary>
    [JsonPropertyName("ksefReferenceNumberList")]
    public required string[] KsefReferenceNumberList { get; set; }
}
