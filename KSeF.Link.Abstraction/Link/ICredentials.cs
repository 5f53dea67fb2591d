/*
 * Exposes a KSeF credential and a Link credential together as read-only properties.
 */
using KSeF.Link.Abstraction.Link.Models;

namespace KSeF.Link.Abstraction.Link
{
    public interface ICredentials
    {
        KsefCredential Ksef { get; }
        LinkCredential Link { get; }
    }
}
