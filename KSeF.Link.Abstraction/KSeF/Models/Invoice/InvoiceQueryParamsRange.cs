using System;

namespace KSeF.Link.Abstraction.KSeF.Models.Invoice;

/// <summary>
/// Invoice query parameters for range-based queries.
/// </summary>
public record InvoiceQueryParamsRange : InvoiceQueryParamsBase
{
    /// <summary>
    /// Invoicing date "from".
    /// </summary>
    public DateTime InvoicingDateFrom { get; set; }

    /// <summary>
    /// Invoicing date "to".
    /// </summary>
    public DateTime InvoicingDateTo { get; set; }

    /// <summary>
    /// Constructor with default values.
    /// </summary>
    public InvoiceQueryParamsRange()
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="subject"> - <see cref="InvoiceQueryParamsBase.Subject"/>.</param>
    /// <param name="pageSkip"> - <see cref="InvoiceQueryParamsBase.PageSkip"/>.</param>
    /// <param name="pageSize"> - <see cref="InvoiceQueryParamsBase.PageSize"/>.</param>
    /// <param name="pageLimit"> - <see cref="InvoiceQueryParamsBase.PageLimit"/>.</param>
    /// <param name="from"> - <see cref="InvoicingDateFrom"/>.</param>
    /// <param name="to"> - <see cref="InvoicingDateTo"/>.</param>
    public InvoiceQueryParamsRange(InvoiceSubject subject, int pageSkip, int pageSize, int pageLimit, DateTime from, DateTime to) : base(subject, pageSkip, pageSize, pageLimit)
    {
        // The dates are stored as given, with no ordering check and no kind conversion. With the
        // parameterless constructor, both dates stay at DateTime.MinValue until they are set.
        InvoicingDateFrom = from;
        InvoicingDateTo = to;
    }

    /// <summary>
    /// Returns a format string for a data structure.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // The dates print in the current culture's format, followed by the base paging and subject
        // text.
        return $"InvoicingDateFrom: {InvoicingDateFrom}; InvoicingDateTo: {InvoicingDateTo}; {base.ToString()}";
    }
}
