using KSeF.Link.Abstraction.KSeF.Models.Responses;

namespace KSeF.Link.Abstraction.KSeF
{
    public interface IKSeFDocument
    {
        /// <summary>
        /// Builds the XML that InitSignedAsync expects from the challenge just obtained.
        /// </summary>
        string GetInitSignedXml(AuthChallengeResponse authChallenge);
        /// <summary>
        /// Token variant also needs the authorisation token and target environment; the tax
        /// identifier comes from the challenge; encryption is optional as in InitTokenAsync.
        /// </summary>
        string GetInitTokenXml(AuthChallengeResponse authChallenge, string token, KSeFEnvironment environment, Models.Encryption encryption = null);
    }
}
