/*
 * Carries one error entry as JSON: a numeric exception code and an optional description text.
 */
using System.Text.Json.Serialization;

namespace KSeF.Link.KSeF.REST.Models
{
    public record ExceptionDetail
    {
        [JsonPropertyName("exceptionCode")]
        public int ExceptionCode { get; set; }

        [JsonPropertyName("exceptionDescription")]
        public string? ExceptionDescription { get; set; }
    }
}
