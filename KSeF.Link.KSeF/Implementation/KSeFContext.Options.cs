/*
 * Declares a System.Text.Json source-generation context, so JSON metadata for request, response,
 * model and enum types is produced at compile time rather than discovered by reflection at
 * runtime. Each JsonSerializable attribute below registers one type. Serialization calls that pass
 * this context, or a type info taken from it, work only for registered types, so a new type needs
 * its own attribute here. The class is partial and empty because the source generator writes its
 * body.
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

// Shared settings for every registered type. Output is indented. Property names become camelCase,
// so InvoiceHash is written and read as "invoiceHash". A property holding null is left out of the
// output rather than written as null. A trailing comma such as {"a":1,} is accepted when reading.
[JsonSourceGenerationOptions(WriteIndented = true, PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, AllowTrailingCommas = true)]
[JsonSerializable(typeof(AuthChallengeResponse))]
[JsonSerializable(typeof(AuthorisationChallengeRequest))]
[JsonSerializable(typeof(CredentialGrantRequest))]
[JsonSerializable(typeof(CredentialPermissionRequests))]
[JsonSerializable(typeof(CredentialQueryRequest))]
[JsonSerializable(typeof(CredentialQueryResponse))]
[JsonSerializable(typeof(CredentialRevokeRequest))]
[JsonSerializable(typeof(CredentialRevokeTokenRequest))]
[JsonSerializable(typeof(Encryption))]
[JsonSerializable(typeof(GenerateTokenRequest))]
[JsonSerializable(typeof(InitSessionResponse))]
[JsonSerializable(typeof(InvoiceQueryRequest))]
[JsonSerializable(typeof(InvoiceQueryResponse))]
[JsonSerializable(typeof(InvoiceSendRequest))]
[JsonSerializable(typeof(InvoiceStatusResponse))]
[JsonSerializable(typeof(InvoiceVisibilityResponse))]
[JsonSerializable(typeof(PaymentGetReferenceNumbersResponse))]
[JsonSerializable(typeof(PaymentIdentifierRequest))]
[JsonSerializable(typeof(PaymentIdentifierResponse))]
[JsonSerializable(typeof(ResponseBase))]
[JsonSerializable(typeof(Role))]
[JsonSerializable(typeof(RoleDetails))]
[JsonSerializable(typeof(SessionResponse))]
[JsonSerializable(typeof(TokenResponse))]

[JsonSerializable(typeof(Context))]
[JsonSerializable(typeof(ContextName))]
[JsonSerializable(typeof(CredentialAlter))]
[JsonSerializable(typeof(CredentialQueryCriteriaAll))]
[JsonSerializable(typeof(CredentialQueryCriteriaBase))]
[JsonSerializable(typeof(CredentialQueryCriteriaId))]
[JsonSerializable(typeof(Error))]
[JsonSerializable(typeof(ExceptionDefinition))]
[JsonSerializable(typeof(ExceptionDetail))]
[JsonSerializable(typeof(ExceptionResponse))]
[JsonSerializable(typeof(GenerateToken))]
[JsonSerializable(typeof(HashSha256))]
[JsonSerializable(typeof(IdentifierDefinition))]
[JsonSerializable(typeof(InvoiceHash))]
[JsonSerializable(typeof(InvoiceHashDefinition))]
[JsonSerializable(typeof(InvoiceHideCancelationRequest))]
[JsonSerializable(typeof(InvoiceHideRequest))]
[JsonSerializable(typeof(InvoicePayload))]
[JsonSerializable(typeof(InvoiceQueryCriteriaBase))]
[JsonSerializable(typeof(InvoiceQueryCriteriaDetail))]
[JsonSerializable(typeof(InvoiceQueryCriteriaIncremental))]
[JsonSerializable(typeof(InvoiceQueryCriteriaRange))]
[JsonSerializable(typeof(InvoiceQueryParamsDetail))]
[JsonSerializable(typeof(InvoiceQueryParamsIncremental))]
[JsonSerializable(typeof(InvoiceQueryParamsRange))]
[JsonSerializable(typeof(InvoiceVisibilityHideRequest))]
[JsonSerializable(typeof(InvoiceVisibilityShowRequest))]
[JsonSerializable(typeof(KSeFEnvironment))]
[JsonSerializable(typeof(KSeFLinkException))]
[JsonSerializable(typeof(SessionToken))]
[JsonSerializable(typeof(SubjectBy))]
[JsonSerializable(typeof(SubjectTo))]
[JsonSerializable(typeof(TokenDetails))]
[JsonSerializable(typeof(AmountType))]
[JsonSerializable(typeof(CurrencyCode))]
[JsonSerializable(typeof(InvoiceType))]


public partial class KSeFContext : JsonSerializerContext;
