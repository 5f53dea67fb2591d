using System.Text.Json.Serialization.Metadata;
using System.Text.Json;
using System.Text.Json.Serialization;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.KSeF.Models.Invoice;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using static KSeF.Link.Abstraction.Extensions;
using KSeF.Link.Abstraction.KSeF.Models.Requests;
using KSeF.Link.Abstraction.KSeF.Models;

namespace KSeF.Link.KSeF.Implementation;

/// <summary>
/// KSeF REST API source generated context
/// </summary>
[JsonSerializable(typeof(AuthChallengeResponse))]
[JsonSerializable(typeof(REST.Requests.AuthorisationChallengeRequest))]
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
[JsonSerializable(typeof(Encryption))]
[JsonSerializable(typeof(Error))]
[JsonSerializable(typeof(REST.Models.ExceptionDefinition))]
[JsonSerializable(typeof(REST.Models.ExceptionDetail))]
[JsonSerializable(typeof(REST.Responses.ExceptionResponse))]
[JsonSerializable(typeof(REST.Models.GenerateToken))]
[JsonSerializable(typeof(REST.Requests.GenerateTokenRequest))]
[JsonSerializable(typeof(REST.Models.HashSha256))]
[JsonSerializable(typeof(REST.Models.IdentifierDefinition))]
[JsonSerializable(typeof(REST.Models.InvoiceHashDefinition))]
[JsonSerializable(typeof(REST.Models.InvoiceHideCancelationRequest))]
[JsonSerializable(typeof(REST.Models.InvoiceHideRequest))]
[JsonSerializable(typeof(REST.Responses.InitSessionResponse))]
[JsonSerializable(typeof(InvoiceHash))]
[JsonSerializable(typeof(REST.Models.InvoicePayload))]
[JsonSerializable(typeof(REST.Models.InvoiceQueryCriteriaBase))]
[JsonSerializable(typeof(REST.Models.InvoiceQueryCriteriaDetail))]
[JsonSerializable(typeof(REST.Models.InvoiceQueryCriteriaIncremental))]
[JsonSerializable(typeof(REST.Models.InvoiceQueryCriteriaRange))]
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
[JsonSerializable(typeof(Role))]
[JsonSerializable(typeof(RoleDetails))]
[JsonSerializable(typeof(SessionResponse))]
[JsonSerializable(typeof(REST.Models.SessionToken))]
[JsonSerializable(typeof(SubjectBy))]
[JsonSerializable(typeof(SubjectTo))]
[JsonSerializable(typeof(REST.Models.TokenDetails))]
[JsonSerializable(typeof(TokenResponse))]
[JsonSerializable(typeof(AmountType))]
[JsonSerializable(typeof(CurrencyCode))]
[JsonSerializable(typeof(InvoiceType))]
public partial class KSeFContext : JsonSerializerContext
{
}
