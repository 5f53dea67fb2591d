using System.Text.Json.Serialization;

namespace KSeF.Link.Abstraction.KSeF.Models.Invoice;

/// <summary>
/// Base class for invoice filter parameters. The derived kinds carry a type discriminator in JSON,
/// so a message holding this base keeps its parameters' kind across the bus.
/// </summary>
[JsonDerivedType(typeof(InvoiceQueryParamsDetail), nameof(InvoiceQuery.Detail))]
[JsonDerivedType(typeof(InvoiceQueryParamsIncremental), nameof(InvoiceQuery.Incremental))]
[JsonDerivedType(typeof(InvoiceQueryParamsRange), nameof(InvoiceQuery.Range))]
public record InvoiceQueryParamsBase
{
    /// <summary>
    /// Invoice filter criterion: (1) sales invoices, (2) purchase invoices.
    /// </summary>
    public InvoiceSubject Subject { get; set; } = InvoiceSubject.Subject1;

    /// <summary>
    /// Next queried page number.
    /// </summary>
    public int PageSkip { get; set; } = 0;

    /// <summary>
    /// Page size.
    /// </summary>
    public int PageSize { get; set; } = 10;

    /// <summary>
    /// Maximum number of pages to query. Set 0 to query all.
    /// </summary>
    public int PageLimit { get; set; } = 0;

    /// <summary>
    /// Constructor with default values. All pages with 10 items per page must be fetched.
    /// </summary>
    public InvoiceQueryParamsBase()
    {

    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="subject"> - <see cref="Subject"/>.</param>
    /// <param name="pageSkip"> - <see cref="PageSkip"/>.</param>
    /// <param name="pageSize"> - <see cref="PageSize"/>.</param>
    /// <param name="pageLimit"> - <see cref="PageLimit"/>.</param>
    public InvoiceQueryParamsBase(InvoiceSubject subject, int pageSkip, int pageSize, int pageLimit)
    {
        // Values are stored exactly as given, with no range check. A PageLimit of 0 keeps the
        // "query all pages" meaning, and a PageSize of 0 or a negative PageSkip passes through
        // unchanged.
        Subject = subject;
        PageSkip = pageSkip;
        PageSize = pageSize;
        PageLimit = pageLimit;
    }

    /// <summary>
    /// Returns a format string for a data structure.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Subject prints as its enum member name, so the default reads "Subject1", not 1. Derived
        // records append this text last, so a detailed query logs its own fields first and the
        // paging settings at the end.
        return $"Subject: {Subject}; PageSkip: {PageSkip}; PageSize: {PageSize}; PageLimit: {PageLimit}";
    }
}
