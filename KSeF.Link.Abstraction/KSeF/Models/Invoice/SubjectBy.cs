using System.Runtime.Serialization;

namespace KSeF.Link.Abstraction.KSeF.Models.Invoice
{
    /// <summary>
    /// SubjectBy
    /// </summary>
    public record SubjectBy
    {
        /// <summary>
        /// Gets or sets the issued by identifier.Podmiot1 -> DaneIdentyfikacyjne
        /// </summary>
        [DataMember(Name = "issuedByIdentifier")]
        public IdentifierDetails? IssuedByIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the issued by name.Podmiot1 -> P_3
        /// </summary>
        [DataMember(Name = "issuedByName")]
        public SubjectName? IssuedByName { get; set; }
    }
}
