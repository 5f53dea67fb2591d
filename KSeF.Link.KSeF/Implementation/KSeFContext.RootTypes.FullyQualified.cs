/*
 * Declares the System.Text.Json serializer context for the KSeF link, registering the request,
 * response and model types it exchanges. Each JsonSerializable attribute names one root type, and
 * System.Text.Json's source generation supplies the matching type metadata and the resolver
 * members behind the empty partial class, so this file only declares the class and its type list.
 * The listed types come from both the REST namespaces and the Abstraction namespaces, and the
 * enum-like invoice types are listed at the end. The CS8669 warning is suppressed only around the
 * using directives and restored after them, while IDE1006 and CA1050 stay disabled for the rest of
 * the file.
 */
#pragma warning disable CS8669
#pragma warning disable IDE1006
#pragma warning disable CA1050
namespace KSeF.Link.KSeF.Implementation;
using global::KSeF.Link.Abstraction.KSeF;
using global::KSeF.Link.Abstraction.Link;
using global::KSeF.Link.Abstraction.KSeF.Models;
using global::KSeF.Link.Abstraction.KSeF.Models.Invoice;
using global::KSeF.Link.Abstraction.KSeF.Models.Requests;
using global::KSeF.Link.Abstraction.KSeF.Models.Responses;
using Error = global::KSeF.Link.Abstraction.Link.Models.Error;
using global::KSeF.Link.KSeF.REST.Models;
using global::KSeF.Link.KSeF.REST.Requests;
using global::KSeF.Link.KSeF.REST.Responses;
using System.Text.Json;
using System.Text.Json.Serialization;
#pragma warning restore CS8669
// Each attribute below registers one root type with the context. Types reached only through the
// properties of a listed type get metadata as well, so a new model needs its own entry here only
// when it is serialized or deserialized directly. Serializing an unlisted root type through this
// context fails instead of falling back to reflection. Base and derived criteria types, such as
// CredentialQueryCriteriaBase and CredentialQueryCriteriaId, are listed separately, so each one
// gets its own type info. The class lists IJsonTypeInfoResolver explicitly, even though
// JsonSerializerContext already implements that interface.
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.AuthChallengeResponse))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.AuthorisationChallengeRequest))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.Context))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.ContextName))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.CredentialAlter))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.CredentialGrantRequest))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Requests.CredentialPermissionRequests))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaAll))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaBase))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaId))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.CredentialQueryRequest))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.CredentialQueryResponse))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.CredentialRevokeRequest))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.CredentialRevokeTokenRequest))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Encryption))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.Link.Models.Error))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.ExceptionDefinition))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.ExceptionDetail))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Responses.ExceptionResponse))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.GenerateToken))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.GenerateTokenRequest))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.HashSha256))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.IdentifierDefinition))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceHashDefinition))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceHideCancelationRequest))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Responses.InitSessionResponse))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceHash))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.InvoicePayload))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaBase))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaIncremental))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaRange))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsDetail))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsIncremental))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsRange))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.InvoiceQueryRequest))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceQueryResponse))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.InvoiceSendRequest))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceStatusResponse))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.InvoiceVisibilityHideRequest))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.InvoiceVisibilityShowRequest))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceVisibilityResponse))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.KSeFEnvironment))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.Link.KSeFLinkException))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Requests.PaymentIdentifierRequest))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentIdentifierResponse))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Role))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.SessionResponse))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.SessionToken))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.SubjectBy))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.SubjectTo))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.KSeF.REST.Models.TokenDetails))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.TokenResponse))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.AmountType))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.CurrencyCode))]
[System.Text.Json.Serialization.JsonSerializable(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceType))]
public partial class KSeFContext : System.Text.Json.Serialization.JsonSerializerContext, System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
{
}
