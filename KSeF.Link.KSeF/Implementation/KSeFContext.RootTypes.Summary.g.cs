namespace KSeF.Link.KSeF.Implementation
{
    using global::KSeF.Link.Abstraction.KSeF.Models.Invoice;
    using global::KSeF.Link.Abstraction.KSeF.Models.Requests;
    using global::KSeF.Link.Abstraction.KSeF.Models.Responses;
    using global::KSeF.Link.KSeF.REST.Requests;
    using global::KSeF.Link.KSeF.REST.Responses;
    using global::System;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    /// <summary>
    /// A source generated <see cref="JsonSerializerContext" /> using the following root types:<br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Responses.AuthChallengeResponse"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Requests.AuthorisationChallengeRequest"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.Context"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.ContextName"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.CredentialAlter"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Requests.CredentialGrantRequest"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Requests.CredentialPermissionRequests"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaAll"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaBase"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaId"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Requests.CredentialQueryRequest"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Responses.CredentialQueryResponse"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Requests.CredentialRevokeRequest"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Requests.CredentialRevokeTokenRequest"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Encryption"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.Link.Models.Error"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.ExceptionDefinition"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.ExceptionDetail"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Responses.ExceptionResponse"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.GenerateToken"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Requests.GenerateTokenRequest"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.HashSha256"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.IdentifierDefinition"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.InvoiceHashDefinition"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.InvoiceHideCancelationRequest"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Responses.InitSessionResponse"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceHash"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.InvoicePayload"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaBase"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaIncremental"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaRange"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsDetail"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsIncremental"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsRange"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Requests.InvoiceQueryRequest"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceQueryResponse"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Requests.InvoiceSendRequest"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceStatusResponse"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Requests.InvoiceVisibilityHideRequest"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Requests.InvoiceVisibilityShowRequest"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceVisibilityResponse"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.KSeFEnvironment"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.Link.KSeFLinkException"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Requests.PaymentIdentifierRequest"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentIdentifierResponse"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Role"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Responses.SessionResponse"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.SessionToken"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Invoice.SubjectBy"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Invoice.SubjectTo"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.KSeF.REST.Models.TokenDetails"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Responses.TokenResponse"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Invoice.AmountType"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Invoice.CurrencyCode"/><br/>
    /// &#xA0;<see cref="global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceType"/><br/>
    /// </summary>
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
    public partial class KSeFContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
    }
}
