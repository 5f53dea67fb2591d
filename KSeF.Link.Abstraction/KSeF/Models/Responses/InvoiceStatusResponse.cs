using KSeF.Link.Abstraction.KSeF.Models.Invoice;

namespace KSeF.Link.Abstraction.KSeF.Models.Responses;

/// <summary>
/// Odpowiedź pobrania statusu faktury
/// </summary>
public record InvoiceStatusResponse() : ResponseBase
{
    /// <summary>
    /// Null unless the response carries a status; there is no default instance.
    /// </summary>
    public InvoiceStatus InvoiceStatus { get; set; }
}
