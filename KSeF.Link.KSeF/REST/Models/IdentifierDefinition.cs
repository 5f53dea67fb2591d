/*
 * Names an identifier as JSON, with the type defaulting to "onip" unless the caller sets another.
 */
using System.Text.Json.Serialization;

namespace KSeF.Link.KSeF.REST.Models
{
    public record IdentifierDefinition
    {
        [JsonPropertyName("type")]
        public string Type { get; set; } = "onip";

        [JsonPropertyName("identifier")]
        public string Identifier { get; set; }
    }
}
