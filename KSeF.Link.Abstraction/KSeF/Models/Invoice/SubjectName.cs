using System.Runtime.Serialization;

namespace KSeF.Link.Abstraction.KSeF.Models.Invoice
{
    /// <summary>
    /// SubjectName
    /// </summary>
    public record SubjectName
    {
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        [DataMember(Name = "type")]
        public string? Type { get; set; }

        /// <summary>
        /// Gets or sets the trade name.Podmiot2 -> DaneIdentyfikacyjne -> P_3
        /// </summary>
        [DataMember(Name = "tradeName")]
        public string? TradeName { get; set; }

        /// <summary>
        /// Gets or sets the full name.
        /// </summary>
        [DataMember(Name = "fullName")]
        public string? FullName { get; set; }
    }
}
