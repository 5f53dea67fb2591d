/*
 * Enumerates invoice subject numbers 1 to 3, with SubjectAuthorized set apart at 999.
 */
namespace KSeF.Link.Abstraction.KSeF.Models.Invoice
{
    public enum InvoiceSubject
    {
        Subject1 = 1,
        Subject2 = 2,
        Subject3 = 3,
        SubjectAuthorized = 999
    }
}
