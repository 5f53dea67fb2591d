namespace KSeF.Link.KSeF.Implementation
{
    using global::KSeF.Link.Abstraction.KSeF.Models.Invoice;
    using global::KSeF.Link.Abstraction.KSeF.Models.Responses;
    using global::KSeF.Link.Abstraction.KSeF;
    using global::KSeF.Link.Abstraction.Link.Models;
    using global::KSeF.Link.Abstraction.KSeF.Models;
    using global::KSeF.Link.Abstraction.KSeF.Models.Requests;
    using global::KSeF.Link.Abstraction.Link;
    using global::KSeF.Link.KSeF.REST.Models;
    using global::KSeF.Link.KSeF.REST.Requests;
    using global::KSeF.Link.KSeF.REST.Responses;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    /// <summary>
    /// Class for serialization and deserialization of models.
    /// </summary>
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Responses.AuthChallengeResponse))]
    [JsonSerializable(typeof(KSeF.REST.Requests.AuthorisationChallengeRequest))]
    [JsonSerializable(typeof(REST.Models.Context))]
    [JsonSerializable(typeof(REST.Models.ContextName))]
    [JsonSerializable(typeof(REST.Models.CredentialAlter))]
    [JsonSerializable(typeof(REST.Requests.CredentialGrantRequest))]
    [JsonSerializable(typeof(CredentialPermissionRequests))]
    [JsonSerializable(typeof(REST.Models.CredentialQueryCriteriaAll))]
    [JsonSerializable(typeof(REST.Models.CredentialQueryCriteriaBase))]
    [JsonSerializable(typeof(REST.Models.CredentialQueryCriteriaId))]
    [JsonSerializable(typeof(REST.Requests.CredentialQueryRequest))]
    [JsonSerializable(typeof(CredentialQueryResponse))]
    [JsonSerializable(typeof(REST.Requests.CredentialRevokeRequest))]
    [JsonSerializable(typeof(REST.Requests.CredentialRevokeTokenRequest))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Encryption))]
    [JsonSerializable(typeof(Error))]
    [JsonSerializable(typeof(ExceptionDefinition))]
    [JsonSerializable(typeof(ExceptionDetail))]
    [JsonSerializable(typeof(REST.Responses.ExceptionResponse))]
    [JsonSerializable(typeof(GenerateToken))]
    [JsonSerializable(typeof(REST.Requests.GenerateTokenRequest))]
    [JsonSerializable(typeof(HashSha256))]
    [JsonSerializable(typeof(IdentifierDefinition))]
    [JsonSerializable(typeof(InvoiceHashDefinition))]
    [JsonSerializable(typeof(InvoiceHideCancelationRequest))]
    [JsonSerializable(typeof(InvoiceHideRequest))]
    [JsonSerializable(typeof(InitSessionResponse))]
    [JsonSerializable(typeof(InvoiceHash))]
    [JsonSerializable(typeof(InvoicePayload))]
    [JsonSerializable(typeof(InvoiceQueryCriteriaBase))]
    [JsonSerializable(typeof(InvoiceQueryCriteriaDetail))]
    [JsonSerializable(typeof(InvoiceQueryCriteriaIncremental))]
    [JsonSerializable(typeof(InvoiceQueryCriteriaRange))]
    [JsonSerializable(typeof(InvoiceQueryParamsDetail))]
    [JsonSerializable(typeof(InvoiceQueryParamsIncremental))]
    [JsonSerializable(typeof(InvoiceQueryParamsRange))]
    [JsonSerializable(typeof(REST.Requests.InvoiceQueryRequest))]
    [JsonSerializable(typeof(InvoiceQueryResponse))]
    [JsonSerializable(typeof(REST.Requests.InvoiceSendRequest))]
    [JsonSerializable(typeof(InvoiceStatusResponse))]
    [JsonSerializable(typeof(REST.Requests.InvoiceVisibilityHideRequest))]
    [JsonSerializable(typeof(REST.Requests.InvoiceVisibilityShowRequest))]
    [JsonSerializable(typeof(InvoiceVisibilityResponse))]
    [JsonSerializable(typeof(KSeFEnvironment))]
    [JsonSerializable(typeof(KSeFLinkException))]
    [JsonSerializable(typeof(PaymentGetReferenceNumbersResponse))]
    [JsonSerializable(typeof(REST.Requests.PaymentIdentifierRequest))]
    [JsonSerializable(typeof(PaymentIdentifierResponse))]
    [JsonSerializable(typeof(ResponseBase))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.Role))]
    [JsonSerializable(typeof(Abstraction.KSeF.Models.RoleDetails))]
    [JsonSerializable(typeof(SessionResponse))]
    [JsonSerializable(typeof(SessionToken))]
    [JsonSerializable(typeof(SubjectBy))]
    [JsonSerializable(typeof(SubjectTo))]
    [JsonSerializable(typeof(TokenDetails))]
    [JsonSerializable(typeof(TokenResponse))]
    [JsonSerializable(typeof(AmountType))]
    [JsonSerializable(typeof(CurrencyCode))]
    [JsonSerializable(typeof(InvoiceType))]
    public partial class KSeFContext : JsonSerializerContext
    {
    }
}
