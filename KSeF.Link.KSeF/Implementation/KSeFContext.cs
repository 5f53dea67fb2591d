/*
 * Declares a System.Text.Json source-generation context that emits compile-time serialization
 * metadata for the KSeF REST request, response and model types and the link-layer types they
 * exchange. The class body is empty because the source generator completes the partial class,
 * including the generated Default instance and one typed JsonTypeInfo property per registered
 * type. Callers hand that metadata to JsonSerializer instead of relying on reflection. The using
 * aliases pin which namespace's Error, ExceptionDefinition, ExceptionDetail and Role are meant,
 * since the imported namespaces could otherwise make those names ambiguous.
 */
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Credential;
using KSeF.Link.Abstraction.KSeF.Models.Invoice;
using KSeF.Link.Abstraction.KSeF.Models.Requests;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using KSeF.Link.KSeF.REST.Requests;
using KSeF.Link.KSeF.REST.Responses;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Error = KSeF.Link.Abstraction.Link.Models.Error;
using ExceptionDefinition = KSeF.Link.KSeF.REST.Models.ExceptionDefinition;
using ExceptionDetail = KSeF.Link.KSeF.REST.Models.ExceptionDetail;
using Role = KSeF.Link.Abstraction.KSeF.Models.Role;

namespace KSeF.Link.KSeF.Implementation;

// Each JsonSerializable attribute tells the generator to produce metadata for that type and for
// the types reachable through its serializable members. Serializing or deserializing a type
// through this context fails at runtime if no metadata for it was generated, so a new request or
// response DTO needs its own line here. Base types such as ResponseBase,
// CredentialQueryCriteriaBase and InvoiceQueryCriteriaBase are listed alongside their derived
// types so each can be handled directly. No JsonSourceGenerationOptions attribute is applied, so
// the generator's default options are used.
[JsonSerializable(typeof(AuthChallengeResponse))]
[JsonSerializable(typeof(AuthorisationChallengeRequest))]
[JsonSerializable(typeof(Context))]
[JsonSerializable(typeof(ContextName))]
[JsonSerializable(typeof(CredentialAlter))]
[JsonSerializable(typeof(CredentialGrantRequest))]
[JsonSerializable(typeof(CredentialPermissionRequests))]
[JsonSerializable(typeof(CredentialQueryCriteriaAll))]
[JsonSerializable(typeof(CredentialQueryCriteriaBase))]
[JsonSerializable(typeof(CredentialQueryCriteriaId))]
[JsonSerializable(typeof(CredentialQueryRequest))]
[JsonSerializable(typeof(CredentialQueryResponse))]
[JsonSerializable(typeof(CredentialRevokeRequest))]
[JsonSerializable(typeof(CredentialRevokeTokenRequest))]
[JsonSerializable(typeof(Encryption))]
[JsonSerializable(typeof(Error))]
[JsonSerializable(typeof(ExceptionDefinition))]
[JsonSerializable(typeof(ExceptionDetail))]
[JsonSerializable(typeof(ExceptionResponse))]
[JsonSerializable(typeof(GenerateToken))]
[JsonSerializable(typeof(GenerateTokenRequest))]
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
[JsonSerializable(typeof(InvoiceQueryRequest))]
[JsonSerializable(typeof(InvoiceQueryResponse))]
[JsonSerializable(typeof(InvoiceSendRequest))]
[JsonSerializable(typeof(InvoiceStatusResponse))]
[JsonSerializable(typeof(InvoiceVisibilityHideRequest))]
[JsonSerializable(typeof(InvoiceVisibilityShowRequest))]
[JsonSerializable(typeof(InvoiceVisibilityResponse))]
[JsonSerializable(typeof(KSeFEnvironment))]
[JsonSerializable(typeof(KSeFLinkException))]
[JsonSerializable(typeof(PaymentGetReferenceNumbersResponse))]
[JsonSerializable(typeof(PaymentIdentifierRequest))]
[JsonSerializable(typeof(PaymentIdentifierResponse))]
[JsonSerializable(typeof(ResponseBase))]
[JsonSerializable(typeof(Role))]
[JsonSerializable(typeof(RoleDetails))]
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
