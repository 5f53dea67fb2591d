/*
 * Base for invoice query criteria, where each derived record supplies its own fixed Type. The
 * derived-type attributes let a base-typed value serialize with its runtime subtype's properties.
 */
using System.Text.Json.Serialization;

namespace KSeF.Link.KSeF.REST.Models
{
    [JsonDerivedType(typeof(InvoiceQueryCriteriaDetail))]
    [JsonDerivedType(typeof(InvoiceQueryCriteriaIncremental))]
    [JsonDerivedType(typeof(InvoiceQueryCriteriaRange))]
    public abstract record InvoiceQueryCriteriaBase
    {
        [JsonPropertyName("type")]
        public abstract string Type { get; }

        [JsonPropertyName("subjectType")]
        public string SubjectType { get; set; }
    }
}
