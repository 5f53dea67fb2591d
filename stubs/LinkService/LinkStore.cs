// Stands in for the Link service for local runs and tests: what the agents uploaded (result blobs, files, heartbeats).
using System.Collections.Concurrent;
using KSeF.Link.Common.Models.Blob;
using KSeF.Link.Common.Models.Callback;

namespace KSeF.Link.Stubs.LinkService;

/// <summary>A file an agent uploaded, as it is served at <see cref="Url"/>.</summary>
public sealed record StoredFile(string FileId, string ResultId, string Identifier, string Filename, string ContentType, string Content, string Url);

/// <summary>
/// The stand-in's memory: one result blob per result Id (its latest status), the uploaded files and
/// the heartbeats, all safe to read from tests while the service runs.
/// </summary>
public sealed class LinkStore
{
    private readonly ConcurrentDictionary<string, CallbackBlob> _blobs = new();
    private readonly ConcurrentDictionary<string, StoredFile> _files = new();
    private readonly List<Heartbeat> _heartbeats = [];

    public IReadOnlyDictionary<string, CallbackBlob> Blobs => _blobs;

    public IReadOnlyList<Heartbeat> Heartbeats
    {
        get { lock (_heartbeats) { return _heartbeats.ToArray(); } }
    }

    public Heartbeat? LastHeartbeat
    {
        get { lock (_heartbeats) { return _heartbeats.LastOrDefault(); } }
    }

    public CallbackBlob? GetBlob(string id) => _blobs.TryGetValue(id, out var blob) ? blob : null;

    public StoredFile? GetFile(string fileId) => _files.TryGetValue(fileId, out var file) ? file : null;

    /// <summary>
    /// Sets the result blob of <paramref name="id"/> unless it already holds a higher status (the
    /// status never goes back). Returns whether the blob now holds <paramref name="status"/>.
    /// </summary>
    public bool SetBlob(string id, CallbackStatus status, Details? details)
    {
        var blob = new CallbackBlob { Status = status, Updated = DateTime.UtcNow, Details = details };
        var stored = _blobs.AddOrUpdate(id, blob, (_, old) => status >= old.Status ? blob : old);
        return ReferenceEquals(stored, blob);
    }

    public StoredFile AddFile(string resultId, string identifier, string filename, string contentType, string content, Func<string, string> urlOf)
    {
        var fileId = Guid.NewGuid().ToString("N");
        var file = new StoredFile(fileId, resultId, identifier, filename, contentType, content, urlOf(fileId));
        _files[fileId] = file;
        return file;
    }

    public void AddHeartbeat(Heartbeat heartbeat)
    {
        lock (_heartbeats)
        {
            _heartbeats.Add(heartbeat);
        }
    }
}
