using KSeF.Link.Abstraction.KSeF.Models.Invoice;

namespace KSeF.Link.Agent.Models.Contexts;

/// <summary>
/// Kontekst zapytania KSeF
/// </summary>
public record InvoiceQueryContext
{
    /// <summary>
    /// Typ zapytania
    /// </summary>
    public InvoiceQuery Query { get; set; } = InvoiceQuery.Detail;

    /// <summary>
    /// Zapytanie parametry detail
    /// </summary>
    public InvoiceQueryParamsDetail? ParamsDetail { get; set; }
    
    /// <summary>
    /// Zapytanie parametry incremental
    /// </summary>
    public InvoiceQueryParamsIncremental? ParamsIncremental { get; set; }
    
    /// <summary>
    /// Zapytanie parametry range
    /// </summary>
    public InvoiceQueryParamsRange? ParamsRange { get; set; }
    
    /// <summary>
    /// Informacje o paginacji
    /// </summary>
    public InvoiceQueryPageContext PageContext { get; set; } = new();

    /// <summary>
    /// Only the parameter set that matches Query is rendered; the other two are ignored even when
    /// they are set.
    /// </summary>
    public override string ToString()
    {
        // Stays empty when Query has no matching case below or when the selected parameter set is
        // null.
        string invoiceQuery = string.Empty;

        switch (Query)
        {
            case InvoiceQuery.Detail:
                // A null parameter set gives an empty string instead of throwing.
                invoiceQuery = ParamsDetail?.ToString() ?? string.Empty;
                break;
            case InvoiceQuery.Incremental:
                invoiceQuery = ParamsIncremental?.ToString() ?? string.Empty;
                break;
            case InvoiceQuery.Range:
                invoiceQuery = ParamsRange?.ToString() ?? string.Empty;
                break;
        }
        
        // PageContext is never null by default, so its own ToString is always included here.
        return $"Typ: [{Query}], Parametry: {invoiceQuery}, Paginacja: {PageContext}";
    }
}
