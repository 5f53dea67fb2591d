#pragma warning disable 618

namespace KSeF.Link.KSeF.Implementation
{
    using global::KSeF.Link.Abstraction.KSeF.Models;
    using global::KSeF.Link.Abstraction.KSeF.Models.Credential;
    using global::KSeF.Link.Abstraction.KSeF.Models.Invoice;
    using global::KSeF.Link.Abstraction.KSeF.Models.Requests;
    using global::KSeF.Link.Abstraction.KSeF.Models.Responses;
    using global::KSeF.Link.Abstraction.Link.Models;
    using global::KSeF.Link.KSeF.REST.Models;
    using global::KSeF.Link.KSeF.REST.Requests;
    using global::KSeF.Link.KSeF.REST.Responses;
    using System.Text.Json;
    using System.Text.Json.Serialization;

    // Only types listed here, or reachable through their serializable properties, get generated
    // metadata, so a new DTO passed as a root value through this context must be added as another
    // attribute. The list mixes REST request and query-criteria types with Abstraction response
    // and parameter types, so one context can handle both outgoing bodies and parsed replies.
    // Enums, the environment type and the exception type are listed too, so each can be handled on
    // its own as a root value. The class body stays empty because the source generator fills in
    // the other half of this partial class.
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.AuthChallengeResponse))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.AuthorisationChallengeRequest))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.Context))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.ContextName))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.CredentialAlter))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.CredentialGrantRequest))]
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Requests.CredentialPermissionRequests))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaAll))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaBase))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaId))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.CredentialQueryRequest))]
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.CredentialQueryResponse))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.CredentialRevokeRequest))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.CredentialRevokeTokenRequest))]

    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Encryption))]

    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.Link.Models.Error))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.ExceptionDefinition))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.ExceptionDetail))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Responses.ExceptionResponse))]
    
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.GenerateToken))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.GenerateTokenRequest))]

    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.HashSha256))]

    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.IdentifierDefinition))]

    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceHashDefinition))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceHideCancelationRequest))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Responses.InitSessionResponse))]
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceHash))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.InvoicePayload))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaBase))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaIncremental))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaRange))]
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsDetail))]
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsIncremental))]
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsRange))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.InvoiceQueryRequest))]
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceQueryResponse))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.InvoiceSendRequest))]
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceStatusResponse))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.InvoiceVisibilityHideRequest))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.InvoiceVisibilityShowRequest))]
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceVisibilityResponse))]

    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.KSeFEnvironment))]
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.Link.KSeFLinkException))]

    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.PaymentIdentifierRequest))]
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentIdentifierResponse))]

    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase))]

    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Role))]
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails))]

    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.SessionResponse))]
    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.SessionToken))]
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.SubjectBy))]
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.SubjectTo))]

    [JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.TokenDetails))]
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.TokenResponse))]

    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.AmountType))]
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.CurrencyCode))]
    [JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceType))]
    public partial class KSeFContext : System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
