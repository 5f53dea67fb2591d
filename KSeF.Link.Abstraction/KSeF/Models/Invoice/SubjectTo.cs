using System.Runtime.Serialization;

namespace KSeF.Link.Abstraction.KSeF.Models.Invoice
{
    /// <summary>
    /// SubjectTo
    /// </summary>
    public record SubjectTo
    {
        /// <summary>
        /// Gets or sets the issued to identifier.Podmiot2 -> DaneIdentyfikacyjne
        /// </summary>
        [DataMember(Name = "issuedToIdentifier")]
        public IdentifierDetails? IssuedToIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the issued to name.Podmiot2 -> P_3
        /// </summary>
        [DataMember(Name = "issuedToName")]
        public SubjectName? IssuedToName { get; set; }
    }
}
