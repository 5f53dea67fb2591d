using System;
using System.Runtime.Serialization;

namespace KSeF.Link.Abstraction.KSeF.Models.Credential
{
    /// <summary>
    /// Represents detailed information about permissions granted to a user by another user in a structured data object model.
    /// </summary>
    public record Credential
    {
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        [DataMember(Name = "type")]
        public string? Type { get; set; }

        /// <summary>
        /// Gets or sets the identifier details.
        /// Properties:
        /// - <see cref="IdentifierDetails">IdentifierType</see>: Type of the identifier for the user.
        /// - <see cref="IdentifierDetails">Value</see>: Value of the identifier for the user.
        /// </summary>
        [DataMember(Name = "identifier")]
        public IdentifierDetails? Identifier { get; set; }

        /// <summary>
        /// Gets or sets the credentials role list.
        /// Properties:
        /// - <see cref="RoleDetails">RoleType</see>: Type of the permission that the user will have.
        /// - <see cref="RoleDetails">RoleDescription</see>: Human-readable description of the granted permission.
        /// - <see cref="RoleDetails">RoleStartDate</see>: Date on which the role of the entity subordinate to the entry subject is to begin.
        /// - <see cref="RoleDetails">RoleEndDate</see>: Date on which the role of the subsidiary subject is to end.
        /// </summary>
        [DataMember(Name = "credentialsRoleList")]
        public RoleDetails[]? CredentialsRoleList { get; set; }

        /// <summary>
        /// Gets or sets the parent credential.
        /// </summary>
        [DataMember(Name = "parent")]
        public Credential? Parent { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "description")]
        public string? Description { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [DataMember(Name = "status")]
        public int? Status { get; set; }

        /// <summary>
        /// Gets or sets the registration timestamp.
        /// </summary>
        [DataMember(Name = "registrationTimestamp")]
        public DateTime? RegistrationTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the last use timestamp.
        /// </summary>
        [DataMember(Name = "lastUseTimestamp")]
        public DateTime? LastUseTimestamp { get; set; }
    }
}
