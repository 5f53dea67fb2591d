/*
 * Declares a System.Text.Json source-generation context that supplies compile-time serialization
 * metadata for the request, response, model, enum and exception types brought in by the usings
 * below. Each JsonSerializable attribute names a root type, and the source generator writes the
 * rest of this partial class, including a static Default instance and one typed metadata property
 * per type. Serializer calls that are handed this context use that metadata instead of reflection.
 * Types reached only through a listed type's properties are covered as well, so only types
 * serialized directly need their own entry.
 */
using KSeF.Link.KSeF.REST.Models;
using KSeF.Link.KSeF.REST.Requests;
using KSeF.Link.KSeF.REST.Responses;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.Abstraction.KSeF.Models.Requests;
using KSeF.Link.Abstraction.KSeF.Models.Invoice;
using KSeF.Link.Abstraction.KSeF.Models;

using System.Text.Json.Serialization;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Abstraction.KSeF.Models.Credential;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.Link;

namespace KSeF.Link.KSeF.Implementation;

// The class must stay partial and derive from JsonSerializerContext, because the generator emits
// its members into the other half of this declaration. A new type that is serialized on its own
// needs an attribute added here. Without one, the context holds no metadata for it, and
// serializing through this context fails instead of falling back to reflection.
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
