/*
 * Lists query modes starting at 1, so the default value 0 has no name.
 */
using System;

namespace KSeF.Link.Abstraction.KSeF.Models.Invoice
{
    public enum InvoiceQuery
    {
        Detail = 1,
        Incremental,
        Range
    }
}
