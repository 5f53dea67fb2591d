/*
 * Declares the asynchronous calls to the KSeF service. AuthorisationChallengeAsync returns a
 * challenge that IKSeFDocument turns into init XML, and InitSignedAsync or InitTokenAsync sends
 * that XML and yields a SessionResponse. Every later call takes that SessionResponse, so a session
 * must be opened first; SessionTerminateAsync ends it.
 */
using KSeF.Link.Abstraction.KSeF.Models.Requests;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using System.Threading.Tasks;

namespace KSeF.Link.Abstraction.KSeF
{
    public interface IKSeFClient
    {
        Task<AuthChallengeResponse> AuthorisationChallengeAsync(string contextIdentifier);
        Task<SessionResponse> InitSignedAsync(string signedInitTokenXml);
        /// <summary>
        /// Expects the XML built by IKSeFDocument.GetInitTokenXml; encryption defaults to null in
        /// both methods.
        /// </summary>
        Task<SessionResponse> InitTokenAsync(string signedInitTokenXml, Models.Encryption encryption = null);
        /// <summary>
        /// Issues an authorisation token inside an open session with the roles of rolesMask.
        /// </summary>
        Task<TokenResponse> GenerateTokenAsync(SessionResponse session, string description, int rolesMask);
        Task<ResponseBase> CredentialsStatusAsync(SessionResponse session, string referenceNumber);
        Task<ResponseBase> SessionStatusAsync(SessionResponse session);
        Task<ResponseBase> SessionTerminateAsync(SessionResponse session);
        Task<ResponseBase> InvoiceSendAsync(SessionResponse session, string invoiceXml);
        Task<InvoiceQueryResponse> InvoiceQueryAsync(SessionResponse session, InvoiceQueryRequests requests);
        Task<InvoiceStatusResponse> InvoiceStatusAsync(SessionResponse session, string invoiceReferenceNumber);
        /// <summary>
        /// Takes the KSeF reference number, as carried in InvoiceStatus.KsefReferenceNumber, not
        /// the invoiceReferenceNumber used by InvoiceStatusAsync.
        /// </summary>
        Task<ResponseBase> InvoiceGetAsync(SessionResponse session, string ksefReferenceNumber);
        /// <summary>
        /// Hide and show both take the reason and the invoice's reference number in the service.
        /// </summary>
        Task<InvoiceVisibilityResponse> InvoiceHideAsync(SessionResponse session, string hidingReason, string ksefReferenceNumber);
        Task<InvoiceVisibilityResponse> InvoiceShowAsync(SessionResponse session, string hidingCancelationReason, string ksefReferenceNumber);
        Task<PaymentIdentifierResponse> PaymentIdentifierRequestAsync(SessionResponse session, string[] contractNumbers);
        Task<PaymentGetReferenceNumbersResponse> PaymentGetReferenceNumbersAsync(SessionResponse session, string paymentIdentificator);
        /// <summary>
        /// Grant, revoke and query all take the same CredentialPermissionRequests type.
        /// </summary>
        Task<ResponseBase> CredentialGrantAsync(SessionResponse session, CredentialPermissionRequests requests);
        Task<ResponseBase> CredentialRevokeAsync(SessionResponse session, CredentialPermissionRequests requests);
        Task<CredentialQueryResponse> CredentialQueryAsync(SessionResponse session, CredentialPermissionRequests requests);
        Task<ResponseBase> GenerateInternalIdAsync(SessionResponse session, string digits);
        /// <summary>
        /// The session reference number is passed apart from the session object.
        /// </summary>
        Task<ResponseBase> GetUpoAsync(SessionResponse session, string sessionReferenceNumber);
    }
}
