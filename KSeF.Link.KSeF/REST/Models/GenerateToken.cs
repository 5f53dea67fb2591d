/*
 * JSON request body holding a description and a list of credential roles.
 */
using System.Text.Json.Serialization;

using KSeF.Link.Abstraction.KSeF.Models;

namespace KSeF.Link.KSeF.REST.Models
{
    public record GenerateToken
    {
        public GenerateToken()
        {
            // Starts the list empty, so the roles serialize as an empty array rather than null.
            CredentialsRoleList = new List<RoleDetails>();
        }

        [JsonPropertyName("description")]
        public string Description { get; set; }

        [JsonPropertyName("credentialsRoleList")]
        public IEnumerable<RoleDetails> CredentialsRoleList { get; set; }
    }
}
