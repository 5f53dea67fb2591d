/*
 * Disposable credential registry: KSeF and link credential pairs are added, removed by identifier,
 * and listed.
 */
using KSeF.Link.Abstraction.Link.Models;

namespace KSeF.Link.Agent.Abstraction;

public interface IKSeFLinkCredentialManager : IDisposable
{
    IEnumerable<string> Identifiers { get; }

    bool AddCredentials(KsefCredential ksefCredential, LinkCredential linkCredential);

    bool RemoveCredentials(string identifier);
}
