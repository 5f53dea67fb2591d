/*
 * Keeps one job scope per KSeF identifier in a concurrent dictionary, building it when credentials
 * are added, disposing it when they are removed, and disposing all remaining scopes when the
 * manager itself is disposed.
 */
using System.Collections.Concurrent;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Common;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace KSeF.Link.Agent.Implementation;

public class KSeFLinkCredentialManager(ILogger<KSeFLinkCredentialManager> logger,
    IServiceProvider hostServiceProvider,
    IHostApplicationLifetime lifetime,
    IConfiguration configuration)
: IKSeFLinkCredentialManager, IDisposable
{
    private readonly ConcurrentDictionary<string, KSeFLinkJobScope> _jobs = new();

    /// <summary>
    /// Returns the identifiers present at the moment of the call.
    /// </summary>
    public IEnumerable<string> Identifiers => _jobs.Keys;

    public bool AddCredentials(KsefCredential ksef, LinkCredential link)
    {
        // An identifier already registered is rejected before any scope is built, so the existing
        // scope keeps running.
        if (_jobs.TryGetValue(ksef.Identifier, out KSeFLinkJobScope scope))
            return false;

        var details = link.GetLinkDetails();
        logger.LogInformation(c.fg(-548202800) + ksef.Identifier + c.fg(-548204366) + ksef.Environment + c.fg(-548203853) + details.Id + c.fg(-548203853) + details.Result + c.fg(-548204341));
        // TryAdd can still fail if another thread added the same identifier after the check; the
        // scope built here is then disposed.
        scope = new KSeFLinkJobScope(hostServiceProvider, lifetime, configuration, ksef, link);
        if (_jobs.TryAdd(ksef.Identifier, scope))
            return true;
        scope.Dispose();
        return false;
    }

    public bool RemoveCredentials(string identifier)
    {
        // Only the caller whose removal succeeds disposes the scope, so concurrent removals of one
        // identifier dispose it once.
        bool removed = _jobs.TryRemove(identifier, out KSeFLinkJobScope scope);
        if (removed)
        {
            logger.LogInformation(c.fg(-548202768) + identifier);
            scope.Dispose();
        }
        return removed;
    }

    public void Dispose()
    {
        foreach (var pair in _jobs)
            pair.Value.Dispose();

        // Clearing after disposal leaves the dictionary empty, so later calls to RemoveCredentials
        // return false.
        _jobs.Clear();
    }
}
