/*
 * Builds the JSON invoice payload from raw XML bytes in one of two shapes, chosen by whether
 * encryption settings are passed. Plain payloads fill only InvoiceBody.
 */
using System.Text.Json.Serialization;

using KSeF.Link.Abstraction.KSeF.Models;

namespace KSeF.Link.KSeF.REST.Models
{
    public record InvoicePayload
    {
        public InvoicePayload(byte[] xml, Encryption encryption)
        {
            if (encryption == null)
            {
                this.Type = "Plain";
                this.InvoiceBody = Convert.ToBase64String(xml);
                return;
            }

            // The IV and key arrive Base64-encoded and must be decoded before AES encryption.
            var iv = Convert.FromBase64String(encryption.IV);
            var key = Convert.FromBase64String(encryption.Key);
            var encrypted = xml.AesEncrypt(iv, key);

            this.Type = "Encrypted";
            // The hash and the size describe the encrypted bytes, not the original XML.
            this.EncryptedInvoiceHash = new InvoiceHashDefinition(encrypted);
            this.EncryptedInvoiceBody = Convert.ToBase64String(encrypted);
        }

        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("invoiceBody")]
        public string InvoiceBody { get; set; }

        [JsonPropertyName("encryptedInvoiceHash")]
        public InvoiceHashDefinition EncryptedInvoiceHash { get; set; }

        [JsonPropertyName("encryptedInvoiceBody")]
        public string EncryptedInvoiceBody { get; set; }
    }
}
