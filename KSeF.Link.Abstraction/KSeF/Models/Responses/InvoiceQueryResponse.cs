using KSeF.Link.Abstraction.KSeF.Models.Invoice;

namespace KSeF.Link.Abstraction.KSeF.Models.Responses;
/// <summary>
/// Paging fields default to zero when absent; InvoiceHeaderList may be null, so read its length
/// rather than assuming NumberOfElements matches it.
/// </summary>
public record InvoiceQueryResponse() : ResponseBase
    {
        /// <summary>
        /// Rozmiar strony
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// Przesuniecie strony
        /// </summary>
        public int PageOffset { get; set; }

        /// <summary>
        /// Liczba elementow
        /// </summary>
        public int NumberOfElements { get; set; }

        /// <summary>
        /// Naglowki faktur
        /// </summary>
        public InvoiceHeader[] InvoiceHeaderList { get; set; }
}
