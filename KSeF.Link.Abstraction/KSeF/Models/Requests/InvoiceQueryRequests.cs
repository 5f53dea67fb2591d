using KSeF.Link.Abstraction.KSeF.Models.Invoice;

namespace KSeF.Link.Abstraction.KSeF.Models.Requests;

/// <summary>
/// Represents a query request for invoices, encapsulating query parameters and pagination details.
/// </summary>
public record InvoiceQueryRequests
{
    /// <summary>
    /// Specifies the query parameters used to filter and customize invoice retrieval results.
    /// </summary>
    public InvoiceQuery Query { get; set; }
    /// <summary>
    /// Specifies the filtering criteria for querying invoices.
    /// </summary>
    public InvoiceQueryParamsBase? QueryParams { get; set; }
    /// <summary>
    /// Specifies the maximum number of items to return in a single page of results.
    /// </summary>
    public int PageSize { get; set; }
    /// <summary>
    /// Specifies the starting point for paginated results retrieval.
    /// </summary>
    public int PageOffset { get; set; }
}
