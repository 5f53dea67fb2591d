using System;
using System.Runtime.Serialization;

namespace KSeF.Link.Abstraction.KSeF.Models.Invoice
{
    /// <summary>
    /// InvoiceReferenceNumberStatusResponse
    /// </summary>
    public record InvoiceStatus
    {
        /// <summary>
        /// Gets or sets the invoice number.Faktura FA -> Fa -> P_2
        /// </summary>
        [DataMember(Name = "invoiceNumber")]
        public string? InvoiceNumber { get; set; }

        /// <summary>
        /// Gets or sets the KSeF reference number.
        /// </summary>
        [DataMember(Name = "ksefReferenceNumber")]
        public string? KsefReferenceNumber { get; set; }

        /// <summary>
        /// Gets or sets the acquisition timestamp.
        /// </summary>
        [DataMember(Name = "acquisitionTimestamp")]
        public DateTime? AcquisitionTimestamp { get; set; }
    }
}
