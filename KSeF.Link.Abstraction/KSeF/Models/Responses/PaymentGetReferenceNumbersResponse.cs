using KSeF.Link.Abstraction.KSeF.Models.Credential;

namespace KSeF.Link.Abstraction.KSeF.Models.Responses;
/// <summary>
/// No deduplication happens here; the array is kept exactly as received and may be null.
/// </summary>
public record PaymentGetReferenceNumbersResponse() : ResponseBase
{
    /// <summary>
    /// Lista unikalnych numerów KSEF dla znalezionych faktur.
    /// </summary>
    public string[] KsefReferenceNumberList { get; set; }
}
