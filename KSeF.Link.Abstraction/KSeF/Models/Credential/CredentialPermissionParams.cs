using System.Runtime.Serialization;

namespace KSeF.Link.Abstraction.KSeF.Models.Credential
{
    /// <summary>
    /// Represents params of a Credential.
    /// </summary>
    public record CredentialPermissionParams
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        [DataMember(Name = "identifier")]
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the is individual. Default value is true.
        /// </summary>
        [DataMember(Name = "isIndividual")]
        public bool IsIndividual { get; set; } = true;

        /// <summary>
        /// Gets or sets the roles mask.
        /// </summary>
        [DataMember(Name = "rolesMask")]
        public int RolesMask { get; set; }

        /// <summary>
        /// Reports all three fields on one line, for example "Identifier: X; IsIndividual: True;
        /// RolesMask: 3"; Identifier shows as empty when null.
        /// </summary>
        public override string ToString()
        {
            return $"Identifier: {Identifier}; IsIndividual: {IsIndividual}; RolesMask: {RolesMask}";
        }
    }
}
