using System;

namespace KSeF.Link.Abstraction.KSeF.Models.Invoice;

/// <summary>
/// Invoice query parameters for incremental queries.
/// </summary>
public record InvoiceQueryParamsIncremental : InvoiceQueryParamsBase
{
    /// <summary>
    /// Acquisition timestamp "from".
    /// </summary>
    public DateTime AcquisitionTimestampThresholdFrom { get; set; }

    /// <summary>
    /// Acquisition timestamp "to".
    /// </summary>
    public DateTime AcquisitionTimestampThresholdTo { get; set; }

    /// <summary>
    /// Constructor with default values.
    /// </summary>
    public InvoiceQueryParamsIncremental()
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="subject"> - <see cref="InvoiceQueryParamsBase.Subject"/>.</param>
    /// <param name="pageSkip"> - <see cref="InvoiceQueryParamsBase.PageSkip"/>.</param>
    /// <param name="pageSize"> - <see cref="InvoiceQueryParamsBase.PageSize"/>.</param>
    /// <param name="pageLimit"> - <see cref="InvoiceQueryParamsBase.PageLimit"/>.</param>
    /// <param name="from"> - <see cref="AcquisitionTimestampThresholdFrom"/>.</param>
    /// <param name="to"> - <see cref="AcquisitionTimestampThresholdTo"/>.</param>
    public InvoiceQueryParamsIncremental(InvoiceSubject subject, int pageSkip, int pageSize, int pageLimit, DateTime from, DateTime to) : base(subject, pageSkip, pageSize, pageLimit)
    {
        // The thresholds are taken as given, with no check that "from" precedes "to" and no
        // conversion of DateTimeKind. Any time zone handling is left to the caller.
        AcquisitionTimestampThresholdFrom = from;
        AcquisitionTimestampThresholdTo = to;
    }

    /// <summary>
    /// Returns a format string for a data structure.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // The timestamps use the current culture's default DateTime format, so the logged text
        // changes with machine settings. The paging and subject settings follow from the base.
        return $"AcquisitionTimestampThresholdFrom: {AcquisitionTimestampThresholdFrom}; AcquisitionTimestampThresholdTo: {AcquisitionTimestampThresholdTo}; {base.ToString()}";
    }
}
