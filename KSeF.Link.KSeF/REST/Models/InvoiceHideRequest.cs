/*
 * JSON request body pairing a hiding reason with a KSeF reference number.
 */
using System.Text.Json.Serialization;

namespace KSeF.Link.KSeF.REST.Models
{
    public record InvoiceHideRequest
    {
        [JsonPropertyName("hidingReason")]
        public string HidingReason { get; set; }

        [JsonPropertyName("ksefReferenceNumber")]
        public string KsefReferenceNumber { get; set; }
    }
}
