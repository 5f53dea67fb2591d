using System;

namespace KSeF.Link.Abstraction.KSeF.Models.Invoice;

/// <summary>
/// Invoice query parameters for detailed queries.
/// </summary>
public record InvoiceQueryParamsDetail : InvoiceQueryParamsRange
{
    /// <summary>
    /// Invoice amount "from".
    /// </summary>
    public decimal? AmountFrom { get; set; } = default;

    /// <summary>
    /// Invoice amount "to".
    /// </summary>
    public decimal? AmountTo { get; set; } = default;

    /// <summary>
    /// Invoice amount type.
    /// </summary>
    public AmountType AmountType { get; set; }

    /// <summary>
    /// Filter condition - Currency code as defined by the ISO 4217 standard.
    /// </summary>
    public CurrencyCode[] CurrencyCodes { get; set; } = default;

    /// <summary>
    /// Filter condition - P_17 invoice annotation.
    /// </summary>
    public bool? FaP17Annotation { get; set; } = default;

    /// <summary>
    /// Filter condition - invoice number.
    /// </summary>
    public string InvoiceNumber { get; set; } = default;

    /// <summary>
    /// Filter conditions - Invoice types.
    /// </summary>
    public InvoiceType[] InvoiceTypes { get; set; } = default;

    /// <summary>
    /// Filter condition - Number assigned to the invoice in the KSeF system. 
    /// </summary>
    public string KsefReferenceNumber { get; set; } = default;

    /// <summary>
    /// Filter condition - NIP of an entity that submitted the invoice.
    /// </summary>
    public string SubjectBy { get; set; } = default;

    /// <summary>
    /// Filter condition - NIP of an entity to whom the invoice was issued.
    /// </summary>
    public string SubjectTo { get; set; } = default;

    /// <summary>
    /// Constructor with default values.
    /// </summary>
    public InvoiceQueryParamsDetail()
    {

    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="subject"> - <see cref="InvoiceQueryParamsBase.Subject"/>.</param>
    /// <param name="pageSkip"> - <see cref="InvoiceQueryParamsBase.PageSkip"/>.</param>
    /// <param name="pageSize"> - <see cref="InvoiceQueryParamsBase.PageSize"/>.</param>
    /// <param name="pageLimit"> - <see cref="InvoiceQueryParamsBase.PageLimit"/>.</param>
    /// <param name="from"> - <see cref="InvoiceQueryParamsRange.InvoicingDateFrom"/>.</param>
    /// <param name="to"> - <see cref="InvoiceQueryParamsRange.InvoicingDateTo"/>.</param>
    /// <param name="amountFrom"> - <see cref="AmountFrom"/>.</param>
    /// <param name="amountTo"> - <see cref="AmountTo"/>.</param>
    /// <param name="amountType"> - <see cref="AmountType"/>.</param>
    /// <param name="currencies"> - <see cref="CurrencyCodes"/>.</param>
    /// <param name="p17Annotation"> - <see cref="FaP17Annotation"/>.</param>
    /// <param name="invoiceNumber"> - <see cref="InvoiceNumber"/>.</param>
    /// <param name="invoiceTypes"> - <see cref="InvoiceTypes"/>.</param>
    /// <param name="referenceNumber"> - <see cref="KsefReferenceNumber"/>.</param>
    /// <param name="subjectBy"> - <see cref="SubjectBy"/>.</param>
    /// <param name="subjectTo"> - <see cref="SubjectTo"/>.</param>
    public InvoiceQueryParamsDetail(InvoiceSubject subject, int pageSkip, int pageSize, int pageLimit, DateTime from, DateTime to,
        decimal? amountFrom, decimal? amountTo, AmountType amountType, CurrencyCode[] currencies, bool? p17Annotation,
        string invoiceNumber, InvoiceType[] invoiceTypes, string referenceNumber, string subjectBy, string subjectTo) : base(subject, pageSkip, pageSize, pageLimit, from, to)
    {
        // Null amounts and a null P17 flag are kept as null, which stays distinct from zero or
        // false. AmountFrom is not checked against AmountTo, so a reversed range is stored as
        // given.
        AmountFrom = amountFrom;
        AmountTo = amountTo;
        AmountType = amountType;
        // The arrays are stored by reference, not copied. Later changes by the caller to the array
        // passed in show up in this record. Because record equality compares array fields by
        // reference, two queries with equal array contents but different array instances are not
        // equal.
        CurrencyCodes = currencies;
        FaP17Annotation = p17Annotation;
        InvoiceNumber = invoiceNumber;
        InvoiceTypes = invoiceTypes;
        KsefReferenceNumber = referenceNumber;
        SubjectBy = subjectBy;
        SubjectTo = subjectTo;
    }

    /// <summary>
    /// Returns a format string for a data structure.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // CurrencyCodes and InvoiceTypes are left out of the text, so two queries that differ only
        // in those filters log identically. Null values print as empty text, for example
        // "AmountFrom: ;". The range dates and paging settings come from base.ToString() at the
        // end.
        return $"AmountFrom: {AmountFrom}; AmountTo: {AmountTo}; AmountType: {AmountType}; FaP17Annotation: {FaP17Annotation}; InvoiceNumber: {InvoiceNumber}; " +
            $"KsefReferenceNumber: {KsefReferenceNumber}; SubjectBy: {SubjectBy}; SubjectTo: {SubjectTo}; {base.ToString()}";
    }
}
