/*
 * Records for invoice query criteria and session and token data, which System.Text.Json maps to
 * the camelCase JSON names in the attributes. The criteria records form a chain. Incremental and
 * range derive from a shared base, and detail derives from range. Each one overrides Type with a
 * fixed string that is written as "type".
 */
using System;
using System.Text.Json.Serialization;

namespace KSeF.Link.KSeF.REST.Models
{
    /// <summary>
    /// Detail inherits range, so its JSON holds InvoicingDateFrom and InvoicingDateTo plus nullable
    /// amount, currency, invoice type, number and party filters.
    /// </summary>
    public record InvoiceQueryCriteriaDetail : InvoiceQueryCriteriaRange {
        [JsonPropertyName("type")]
        public override string Type => "detail";
        [JsonPropertyName("amountFrom")]
        public decimal? AmountFrom { get; set; }
        [JsonPropertyName("amountTo")]
        public decimal? AmountTo { get; set; }
        [JsonPropertyName("amountType")]
        public string? AmountType { get; set; }
        [JsonPropertyName("currencyCodes")]
        public string[]? CurrencyCodes { get; set; }
        [JsonPropertyName("faP17Annotation")]
        public bool? FaP17Annotation { get; set; }
        [JsonPropertyName("invoiceNumber")]
        public string? InvoiceNumber { get; set; }
        [JsonPropertyName("invoiceTypes")]
        public string[]? InvoiceTypes { get; set; }
        [JsonPropertyName("ksefReferenceNumber")]
        public string? KsefReferenceNumber { get; set; }
        /// <summary>
        /// The issuer identifier sits one level deeper, under "subjectBy" and then
        /// "issuedByIdentifier".
        /// </summary>
        [JsonPropertyName("subjectBy")]
        public SubjectByDefinition? SubjectByIdentifier { get; set; }
        [JsonPropertyName("subjectTo")]
        public SubjectToDefinition? SubjectToIdentifier { get; set; }
    }
    /// <summary>
    /// Selects by acquisition timestamp instead of invoicing date. Both bounds are non-nullable
    /// DateTime, so unset ones serialize as DateTime.MinValue.
    /// </summary>
    public record InvoiceQueryCriteriaIncremental : InvoiceQueryCriteriaBase {
        [JsonPropertyName("type")]
        public override string Type => "incremental";
        [JsonPropertyName("acquisitionTimestampThresholdFrom")]
        public DateTime AcquisitionTimestampThresholdFrom { get; set; }
        [JsonPropertyName("acquisitionTimestampThresholdTo")]
        public DateTime AcquisitionTimestampThresholdTo { get; set; }
    }
    /// <summary>
    /// Both invoicing dates are non-nullable, so an unset bound serializes as DateTime.MinValue
    /// rather than being omitted.
    /// </summary>
    public record InvoiceQueryCriteriaRange : InvoiceQueryCriteriaBase {
        [JsonPropertyName("type")]
        public override string Type => "range";
        [JsonPropertyName("invoicingDateFrom")]
        public DateTime InvoicingDateFrom { get; set; }
        [JsonPropertyName("invoicingDateTo")]
        public DateTime InvoicingDateTo { get; set; }
    }
    /// <summary>
    /// Pairs the token string with the Context it was issued for.
    /// </summary>
    public record SessionToken {
        [JsonPropertyName("token")]
        public string Token { get; set; }
        [JsonPropertyName("context")]
        public Context Context { get; set; }
    }
    public record SubjectByDefinition {
        [JsonPropertyName("issuedByIdentifier")]
        public IdentifierDefinition IssuedByIdentifier { get; set; }
    }
    public record SubjectToDefinition {
        [JsonPropertyName("issuedToIdentifier")]
        public IdentifierDefinition IssuedToIdentifier { get; set; }
    }
    public record TokenDetails {
        [JsonPropertyName("tokenNumber")]
        public string TokenNumber { get; set; }
    }
}
