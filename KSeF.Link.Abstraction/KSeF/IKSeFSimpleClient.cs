/*
 * Sign-in methods return a session token with its roles mask as tuples, and the later calls take a
 * token string in place of a session object.
 */
using System.Threading.Tasks;

namespace KSeF.Link.Abstraction.KSeF
{
    /// <summary>
    /// Higher-level facade that works with plain values and an environment instead of response
    /// objects.
    /// </summary>
    public interface IKSeFSimpleClient
    {
        Task<(string sessionToken, int rolesMask)> KSeFInitTokenAsync(KSeFEnvironment environment, string nip, string initTokenXml);
        Task<string> AuthorisationChallengeAsync(KSeFEnvironment environment, string nip);
        Task<(string sessionToken, int rolesMask)> InitSignedAsync(KSeFEnvironment environment, string nip, string signedData);
        Task<string> KSeFInitTokenGetDataAsync(KSeFEnvironment environment, string nip, string tokenKsef);
        /// <summary>
        /// Status comes back as a numeric processing code paired with its description.
        /// </summary>
        Task<(int processingCode, string processingDescription)> CredentialsStatusAsync(KSeFEnvironment environment, string ksefToken, string referenceNumber);
        /// <summary>
        /// One call yields three values: session token, roles mask and the newly generated token.
        /// </summary>
        Task<(string sessionToken, int rolesMask, string ksefGeneratedToken)> KSeFGenerateTokenAsync(KSeFEnvironment environment, string ksefToken, string operationDescription, int tokenPermissions);
        Task<string> KSeFSessionTerminateAsync(KSeFEnvironment environment, string ksefToken);
    }
}
