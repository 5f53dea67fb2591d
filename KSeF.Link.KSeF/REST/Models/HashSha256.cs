/*
 * Describes a SHA-256 digest as JSON, with the algorithm and encoding labels matching how the
 * value is produced.
 */
using System.Text.Json.Serialization;

namespace KSeF.Link.KSeF.REST.Models
{
    public record HashSha256
    {
        public HashSha256(byte[] data)
        {
            // The digest comes from the Sha256 extension and is stored Base64-encoded.
            Value = Convert.ToBase64String(data.Sha256());
        }

        [JsonPropertyName("algorithm")]
        public string Algorithm { get; set; } = "SHA-256";

        [JsonPropertyName("encoding")]
        public string Encoding { get; set; } = "Base64";

        [JsonPropertyName("value")]
        public string Value { get; set; }
    }
}
