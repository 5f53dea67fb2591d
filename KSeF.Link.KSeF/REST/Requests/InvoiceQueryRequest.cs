using System.Text.Json.Serialization;
using KSeF.Link.KSeF.REST.Models;

namespace KSeF.Link.KSeF.REST.Requests;

/// <summary>
/// Request model for querying invoices with filter criteria and pagination.
/// </summary>
public record InvoiceQueryRequest
{
    /// <summary>
    /// Gets or sets the query criteria.
    /// </summary>
    [JsonPropertyName("queryCriteria")]
    public required InvoiceQueryCriteriaBase QueryCriteria { get; set; }
}
