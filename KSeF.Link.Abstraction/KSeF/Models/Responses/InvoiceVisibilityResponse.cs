using System;

namespace KSeF.Link.Abstraction.KSeF.Models.Responses;

/// <summary>
/// Odpowiedź sprawdzenia zakresu widoczności numeru KSeF
/// </summary>
public record InvoiceVisibilityResponse() : ResponseBase
{
    /// <summary>
    /// Informacja, czy faktura ma status â€žAnulowanaâ€.
    /// Dzieje się tak po wystawieniu faktury korygującej anulującej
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
