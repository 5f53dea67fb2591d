/*
 * Registers the request, response, model and enum types used for KSeF JSON with the
 * System.Text.Json source generator, which generates their serialization metadata at compile time
 * instead of building it by reflection at runtime. KSeFContext is partial and derives from
 * JsonSerializerContext so that the generator can supply the rest of the class. Serializer calls
 * that pass this context, or its type info, get metadata only for the types listed here and the
 * types reachable from them.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Invoice;
using KSeF.Link.Abstraction.KSeF.Models.Requests;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using KSeF.Link.KSeF.REST.Requests;
using KSeF.Link.KSeF.REST.Responses;

namespace KSeF.Link.KSeF.Implementation;

// Each attribute names a root type. The generator also produces metadata for types reached through
// the members of these roots, so nested models need no entry of their own. A type that is neither
// listed nor reachable has no metadata in this context. The generated type-info property is named
// after the type's simple name. The listed types come from several namespaces, so adding a type
// whose simple name matches one already here needs a distinct TypeInfoPropertyName on its
// attribute.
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
public partial class KSeFContext : JsonSerializerContext;
