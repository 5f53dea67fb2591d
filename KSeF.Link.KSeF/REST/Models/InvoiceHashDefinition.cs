/*
 * Pairs the SHA-256 hash of a byte array with that array's length, both taken from the same data
 * in the constructor.
 */
using System.Text.Json.Serialization;

namespace KSeF.Link.KSeF.REST.Models
{
    public record InvoiceHashDefinition
    {
        public InvoiceHashDefinition(byte[] data)
        {
            HashSha256 = new HashSha256(data);
            FileSize = data.LongLength;
        }

        [JsonPropertyName("hashSHA")]
        public HashSha256 HashSha256 { get; set; }

        [JsonPropertyName("fileSize")]
        public long FileSize { get; set; }
    }
}
