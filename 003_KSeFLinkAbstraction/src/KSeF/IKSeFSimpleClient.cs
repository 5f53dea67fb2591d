using System.Threading.Tasks;

namespace KSeF.Link.Abstraction.KSeF
{
    /// <summary>
    /// Higher-level facade that works with plain values and an environment instead of response
    /// objects.
    /// </summary>
    public interface IKSeFSimpleClient
    {
        Task<string> GetInitSignedXmlAsync(KSeFEnvironment environment, string nip);
        Task<string> GetInitTokenXmlAsync(KSeFEnvironment environment, string nip, string contextIdentifier);

        /// <summary>
        /// Returns only the session reference number and invoice handle, so later calls here
        /// identify the session by that string.
        /// </summary>
        Task<(string SessionReferenceNumber, int InvoiceHandleReference)> InitSignedAsync(KSeFEnvironment environment, string nip);
        Task<(string SessionReferenceNumber, int InvoiceHandleReference)> InitTokenAsync(KSeFEnvironment environment, string nip);

        Task<string> CloseSessionAsync(KSeFEnvironment environment, string sessionReferenceNumber);

        Task<(string AuthorisationToken, int TokenSerialNumber, string Challenge)> GenerateTokenAsync(KSeFEnvironment environment, string subjectIdentifier, string sessionReferenceNumber, int seriaNumber);
        /// <summary>
        /// The description may be null even when a status code is returned.
        /// </summary>
        Task<(int statusCode, string? statusDescription)> CredentialsStatusAsync(KSeFEnvironment environment, string nip, string sessionReferenceNumber);
    }
}
