/*
 * Declares the System.Text.Json source-generated serializer context for the KSeF request, response
 * and model types. At build time, the generator produces serialization metadata for every type
 * listed in a JsonSerializable attribute, and also for the types reachable through their
 * properties. Serializer calls that pass this context, or its typed properties, then work without
 * runtime reflection. The list covers tokens, session start, invoice send, query, status, hiding
 * and visibility, payment identifiers, credentials and roles, and error and exception payloads. A
 * type left out of the list gets no metadata here, so serializing it through this context fails at
 * runtime.
 */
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

// Each new request or response model that goes through this context needs its own attribute here;
// the order of the entries does not matter. Derived types such as the Detail, Incremental and
// Range variants of InvoiceQueryCriteriaBase and CredentialQueryCriteriaBase are listed next to
// their base types. This gives each one its own metadata when it is serialized as its concrete
// type. The class is partial and has no body because the generator writes the other half.
[JsonSerializable(typeof(TokenResponse))]
[JsonSerializable(typeof(GenerateToken))]
[JsonSerializable(typeof(GenerateTokenRequest))]
[JsonSerializable(typeof(TokenDetails))]
[JsonSerializable(typeof(AuthChallengeResponse))]
[JsonSerializable(typeof(InitSessionResponse))]
[JsonSerializable(typeof(AuthorisationChallengeRequest))]
[JsonSerializable(typeof(Encryption))]
[JsonSerializable(typeof(SessionToken))]
[JsonSerializable(typeof(Context))]
[JsonSerializable(typeof(InvoiceQueryCriteriaBase))]
[JsonSerializable(typeof(InvoiceQueryCriteriaDetail))]
[JsonSerializable(typeof(InvoiceQueryCriteriaIncremental))]
[JsonSerializable(typeof(InvoiceQueryCriteriaRange))]
[JsonSerializable(typeof(ContextName))]
[JsonSerializable(typeof(InvoicePayload))]
[JsonSerializable(typeof(InvoiceSendRequest))]
[JsonSerializable(typeof(SessionResponse))]
[JsonSerializable(typeof(InvoiceStatusResponse))]
[JsonSerializable(typeof(InvoiceHash))]
[JsonSerializable(typeof(InvoiceHashDefinition))]
[JsonSerializable(typeof(HashSha256))]
[JsonSerializable(typeof(IdentifierDefinition))]
[JsonSerializable(typeof(InvoiceHideRequest))]
[JsonSerializable(typeof(InvoiceHideCancelationRequest))]
[JsonSerializable(typeof(AmountType))]
[JsonSerializable(typeof(SubjectBy))]
[JsonSerializable(typeof(SubjectTo))]
[JsonSerializable(typeof(InvoiceQueryParamsDetail))]
[JsonSerializable(typeof(InvoiceQueryParamsRange))]
[JsonSerializable(typeof(InvoiceQueryParamsIncremental))]
[JsonSerializable(typeof(InvoiceQueryRequest))]
[JsonSerializable(typeof(InvoiceQueryResponse))]
[JsonSerializable(typeof(InvoiceType))]
[JsonSerializable(typeof(CurrencyCode))]
[JsonSerializable(typeof(KSeFLinkException))]
[JsonSerializable(typeof(Error))]
[JsonSerializable(typeof(KSeFEnvironment))]
[JsonSerializable(typeof(PaymentGetReferenceNumbersResponse))]
[JsonSerializable(typeof(PaymentIdentifierRequest))]
[JsonSerializable(typeof(PaymentIdentifierResponse))]
[JsonSerializable(typeof(CredentialQueryResponse))]
[JsonSerializable(typeof(Role))]
[JsonSerializable(typeof(RoleDetails))]
[JsonSerializable(typeof(InvoiceVisibilityResponse))]
[JsonSerializable(typeof(InvoiceVisibilityHideRequest))]
[JsonSerializable(typeof(InvoiceVisibilityShowRequest))]
[JsonSerializable(typeof(CredentialQueryCriteriaAll))]
[JsonSerializable(typeof(CredentialQueryCriteriaBase))]
[JsonSerializable(typeof(CredentialQueryCriteriaId))]
[JsonSerializable(typeof(ResponseBase))]
[JsonSerializable(typeof(ExceptionResponse))]
[JsonSerializable(typeof(ExceptionDetail))]
[JsonSerializable(typeof(ExceptionDefinition))]
[JsonSerializable(typeof(CredentialPermissionRequests))]
[JsonSerializable(typeof(CredentialQueryRequest))]
[JsonSerializable(typeof(CredentialGrantRequest))]
[JsonSerializable(typeof(CredentialRevokeTokenRequest))]
[JsonSerializable(typeof(CredentialRevokeRequest))]
[JsonSerializable(typeof(CredentialAlter))]
public partial class KSeFContext : JsonSerializerContext;
