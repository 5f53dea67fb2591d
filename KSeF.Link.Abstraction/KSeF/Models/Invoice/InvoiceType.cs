/*
 * Lists invoice type codes as implicit values, so VAT is 0, the default.
 */
namespace KSeF.Link.Abstraction.KSeF.Models.Invoice
{
    public enum InvoiceType
    {
        VAT,
        KOR,
        ZAL,
        ROZ,
        UPR,
        KOR_ZAL,
        KOR_ROZ
    }
}
