/*
 * Response model that adds one payment identifier string to ResponseBase.
 */
namespace KSeF.Link.Abstraction.KSeF.Models.Responses;

public record PaymentIdentifierResponse() : ResponseBase
{
    public string PaymentIdentifier { get; set; }

}
