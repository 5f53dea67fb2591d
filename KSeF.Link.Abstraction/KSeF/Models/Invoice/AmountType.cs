/*
 * Names which kind of amount applies; NotSpecified is 0, the default value.
 */
namespace KSeF.Link.Abstraction.KSeF.Models.Invoice
{
    public enum AmountType
    {
        NotSpecified,
        Brutto,
        Netto,
        Vat
    }
}
