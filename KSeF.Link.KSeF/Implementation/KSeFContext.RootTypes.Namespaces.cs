using KSeF.Link.KSeF.REST.Requests;
using KSeF.Link.KSeF.REST.Responses;
using System.Text.Json.Serialization;

namespace KSeF.Link.KSeF.Implementation
{
    // Source-generated System.Text.Json context for the service's request, response and model
    // types. Every type passed to the serializer through this context must have a JsonSerializable
    // entry here; a type left out has no generated metadata, so serializing it through this
    // context fails at run time instead of at compile time. The context's options are those of
    // KSeFContext.Options.cs, which KSeFContext.Main.cs mirrors. Derived criteria types are listed next to
    // their base types so each one gets its own metadata; a new criteria or request type needs its
    // own entry as well.
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Requests.CredentialPermissionRequests))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Responses.InvoiceQueryResponse))]
    [JsonSerializable(typeof(InvoiceQueryRequest))]
    [JsonSerializable(typeof(InvoiceSendRequest))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Responses.InvoiceStatusResponse))]
    [JsonSerializable(typeof(InvoiceVisibilityHideRequest))]
    [JsonSerializable(typeof(InvoiceVisibilityShowRequest))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Responses.InvoiceVisibilityResponse))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse))]
    [JsonSerializable(typeof(PaymentIdentifierRequest))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Responses.PaymentIdentifierResponse))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Responses.ResponseBase))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Role))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.RoleDetails))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Responses.SessionResponse))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Invoice.SubjectBy))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Invoice.SubjectTo))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Responses.TokenResponse))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Invoice.AmountType))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Invoice.CurrencyCode))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Invoice.InvoiceType))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Encryption))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Invoice.InvoiceHash))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsDetail))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsIncremental))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsRange))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Responses.AuthChallengeResponse))]
    [JsonSerializable(typeof(REST.Requests.AuthorisationChallengeRequest))]
    [JsonSerializable(typeof(REST.Models.Context))]
    [JsonSerializable(typeof(REST.Models.ContextName))]
    [JsonSerializable(typeof(REST.Models.CredentialAlter))]
    [JsonSerializable(typeof(CredentialGrantRequest))]
    [JsonSerializable(typeof(REST.Models.CredentialQueryCriteriaAll))]
    [JsonSerializable(typeof(REST.Models.CredentialQueryCriteriaBase))]
    [JsonSerializable(typeof(REST.Models.CredentialQueryCriteriaId))]
    [JsonSerializable(typeof(CredentialQueryRequest))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Responses.CredentialQueryResponse))]
    [JsonSerializable(typeof(CredentialRevokeRequest))]
    [JsonSerializable(typeof(CredentialRevokeTokenRequest))]
    [JsonSerializable(typeof(Abstraction.Link.Models.Error))]
    [JsonSerializable(typeof(REST.Models.ExceptionDefinition))]
    [JsonSerializable(typeof(REST.Models.ExceptionDetail))]
    [JsonSerializable(typeof(ExceptionResponse))]
    [JsonSerializable(typeof(REST.Models.GenerateToken))]
    [JsonSerializable(typeof(GenerateTokenRequest))]
    [JsonSerializable(typeof(REST.Models.HashSha256))]
    [JsonSerializable(typeof(REST.Models.IdentifierDefinition))]
    [JsonSerializable(typeof(REST.Models.InvoiceHashDefinition))]
    [JsonSerializable(typeof(REST.Models.InvoiceHideCancelationRequest))]
    [JsonSerializable(typeof(REST.Models.InvoiceHideRequest))]
    [JsonSerializable(typeof(InitSessionResponse))]
    [JsonSerializable(typeof(REST.Models.InvoicePayload))]
    [JsonSerializable(typeof(REST.Models.InvoiceQueryCriteriaBase))]
    [JsonSerializable(typeof(REST.Models.InvoiceQueryCriteriaDetail))]
    [JsonSerializable(typeof(REST.Models.InvoiceQueryCriteriaIncremental))]
    [JsonSerializable(typeof(REST.Models.InvoiceQueryCriteriaRange))]
    [JsonSerializable(typeof(REST.Models.SessionToken))]
    [JsonSerializable(typeof(REST.Models.TokenDetails))]
    [JsonSerializable(typeof(Abstraction.KSeF.KSeFEnvironment))]
    [JsonSerializable(typeof(Abstraction.Link.KSeFLinkException))]
    public partial class KSeFContext : JsonSerializerContext
    {
    }
}
