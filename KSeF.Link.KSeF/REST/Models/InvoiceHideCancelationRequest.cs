/*
 * JSON request body pairing a hiding-cancellation reason with a KSeF reference number.
 */
using System.Text.Json.Serialization;

namespace KSeF.Link.KSeF.REST.Models
{
    public record InvoiceHideCancelationRequest
    {
        [JsonPropertyName("hidingCancelationReason")]
        public string HidingCancelationReason { get; set; }

        [JsonPropertyName("ksefReferenceNumber")]
        public string KsefReferenceNumber { get; set; }
    }
}
