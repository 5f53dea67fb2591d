using System;

namespace KSeF.Link.Abstraction.KSeF.Models.Responses;

/// <summary>
/// OdpowiedĹş sprawdzenia zakresu widocznoĹ›ci numeru KSeF
/// </summary>
public record InvoiceVisibilityResponse() : ResponseBase
{
    /// <summary>
    /// Informacja, czy faktura ma status â€žAnulowanaâ€.
    /// Dzieje siÄ™ tak po wystawieniu faktury korygujÄ…cej anulujÄ…cej
    /// </summary>
    public bool Canceled { get; set; }

    /// <summary>
    /// Numer KSeF faktury pierwotnej [Okreslony Wzorcem]
    /// </summary>
    public string KsefReferenceNumber { get; set; }

    /// <summary>
    /// Opis powodu ukrycia
    ///	</summary >
    public string HidingReason { get; set; }

    /// <summary>
    /// Moment ukrycia informacji o fakturze
    /// </summary>
    public DateTime? HidingTimestamp { get; set; }

    /// <summary>
    /// Opis powodu anulowania
    /// </summary>
    public string CancelationReason { get; set; }

    /// <summary>
    /// Moment anulowania informacji o fakturze
    /// </summary>
    public DateTime? CancelationTimestamp { get; set; }
}
