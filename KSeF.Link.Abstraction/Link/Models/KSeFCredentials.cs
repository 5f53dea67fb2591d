/*
 * Pairs the KSeF credential with the Link credential in one ICredentials record.
 */
namespace KSeF.Link.Abstraction.Link.Models;
public record KSeFCredentials : ICredentials
{
    /// <see cref="KsefCredential"/>
    public KsefCredential Ksef { get; set; }

    /// <see cref="LinkCredential"/>
    public LinkCredential Link { get; set; }
}
