using System.Collections.Concurrent;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Common.Models.Callback;

namespace KSeF.Link.Tests.Daemon;

/// <summary>
/// Results and files in memory, until the agent's LiteDB context is in the build.
/// </summary>
internal sealed class MemoryDbContext : IKSeFLinkDbContext
{
    private readonly ConcurrentDictionary<string, (string, string, CallbackStatus, Details)> _results = new();
    private readonly ConcurrentDictionary<string, (string, string, byte[])> _files = new();

    public Task<bool> StoreResultAsync(string id, string messageId, CallbackStatus status, Details details)
    {
        _results[id] = (id, messageId, status, details);
        return Task.FromResult(true);
    }

    public Task<(string? ResultId, string? Identifier, CallbackStatus Status, Details? details)> GetResultAsync(string id, bool movedToArchive)
        => Task.FromResult<(string, string, CallbackStatus, Details)>(_results.TryGetValue(id, out var r) ? r : (null!, null!, CallbackStatus.Unknown, null!));

    public Task<string> StoreFileAsync(string payload, string contentType, string sha256)
    {
        var id = Guid.NewGuid().ToString("N");
        _files[id] = (id, contentType, System.Text.Encoding.UTF8.GetBytes(sha256));
        return Task.FromResult(id);
    }

    public Task<(string? fileId, string fileName, byte[] content)[]> GetFilesAsync(string[] ids)
        => Task.FromResult(ids.Where(_files.ContainsKey).Select(i => _files[i]).ToArray());

    public Task<int> DeleteResultsAsync(int days = 31) => Task.FromResult(0);
    public Task<SessionResponse> StoreSessionAsync(KSeFEnvironment environment, SessionResponse session) => Task.FromResult(session);
    public Task<SessionResponse?> GetSessionAsync(KSeFEnvironment environment, string nip, Role role) => Task.FromResult<SessionResponse?>(null);
    public Task<SessionResponse?> DeleteSessionAsync(KSeFEnvironment environment, string nip) => Task.FromResult<SessionResponse?>(null);
}
