namespace KSeF.Link.Agent.Models.Contexts;

/// <summary>
/// Informacje o paginacji
/// </summary>
public record InvoiceQueryPageContext
{
    /// <summary>
    /// Liczba elementów na stronie
    /// </summary>
    public int? NumberOfElements { get; set; }
    
    /// <summary>
    /// Numer strony
    /// </summary>
    public int? Page { get; set; }
    
    /// <summary>
    /// Liczba stron
    /// </summary>
    public int? PageCount { get; set; }
    
    /// <summary>
    /// Przesunięcie strony
    /// </summary>
    public int PageSkip { get; set; }
    
    /// <summary>
    /// Rozmiar strony
    /// </summary>
    public int PageSize { get; set; } = 10;
    
    /// <summary>
    /// Limit strony
    /// </summary>
    public int PageLimit { get; set; }

    /// <summary>
    /// Wyniki pobrania faktur
    /// </summary>
    public Dictionary<string, string> PageResults { get; set; } = new Dictionary<string, string>();
    
    /// <summary>
    /// Nullable fields such as Page and PageCount print as empty brackets when unset. PageResults
    /// and NumberOfElements are left out of this text.
    /// </summary>
    public override string ToString()
    {
        // PageSize shows 10 unless it was changed, and PageSkip and PageLimit show 0 by default.
        return $"Nr. strony: [{Page}], przesunięcie strony: [{PageSkip}], rozmiar strony: [{PageSize}], limit strony [{PageLimit}], liczba stron [{PageCount}]";
    }
}
