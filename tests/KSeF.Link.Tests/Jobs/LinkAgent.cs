using System.Collections.Concurrent;
using System.Text;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Messages;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Common;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.Common.Models.Settings;
using ResultResponse = KSeF.Link.Daemon.Models.Responses.ResultResponse;
using KSeF.Link.Stubs.KSeFApi;
using KSeF.Link.Tests.Agent;
using KSeF.Link.Tests.KSeF;
using Microsoft.Extensions.DependencyInjection;
using Quartz;
using Rebus.Activation;
using Rebus.Bus;
using Rebus.Config;
using Rebus.Serialization.Json;
using Rebus.Transport.InMem;

namespace KSeF.Link.Tests.Jobs;

/// <summary>
/// The daemon (AgentHost) with one KSeF identifier whose token the KSeF API stand-in issued, and a
/// client bus on the daemon's InMemNetwork that sends Link messages to the agent's queue and takes
/// the results the daemon publishes for the identifier.
/// </summary>
public sealed class LinkAgent : IAsyncLifetime
{
    private readonly BuiltinHandlerActivator _activator = new();
    private IBus _client = null!;
    private AgentHost _agent = null!;

    /// <summary>The identifier's NIP: the agent's KSeF sessions are opened for it.</summary>
    public string Nip { get; } = KSeFKit.NewNip();

    /// <summary>The KSeF client as the tests use it directly, for what the agent is asked about.</summary>
    internal KSeFKit Kit { get; } = new();

    private readonly ConcurrentDictionary<string, ConcurrentQueue<string>> _published = new();
    private SessionResponse? _session;

    public IServiceProvider Services => _agent.Services;
    public IKSeFLinkDbContext Db => Services.GetRequiredService<IKSeFLinkDbContext>();
    public InMemNetwork Network => Services.GetRequiredService<InMemNetwork>();

    public async Task InitializeAsync()
    {
        var token = KSeFApiFixture.Api.IssueToken(Nip);
        // The status check after a send starts at once (the product waits 5 s).
        _agent = await AgentHost.RunAsync([], new() { ["DelayCheckStatus"] = 0 });

        // The identifier joins through the daemon's writable settings, as its AddIdentifier request
        // does; the token is kept as the agent reads it (KsefLinkDecrypt of the stored value).
        Services.GetRequiredService<IWritableOptions<Credentials>>().Update(credentials => credentials.KSeF.Add(new KsefCredential
        {
            Environment = KSeFEnvironment.Test,
            Identifier = Nip,
            Key = "key",
            RolesMask = KSeFApiStub.AllRoles,
            AuthorisationToken = Convert.ToBase64String(Encoding.UTF8.GetBytes(token)).KsefLinkEncrypt(KSeFEnvironment.Test)
        }));
        await AgentHost.Eventually(async () => await _agent.FindScheduler(Nip) is { IsStarted: true });

        var options = new System.Text.Json.JsonSerializerOptions();
        options.ConfigureJsonSerializerOptions();
        // The client also takes the results the daemon publishes on the identifier's topic, one at
        // a time so their order is kept.
        _activator.Handle<ResultResponse>(result =>
        {
            _published.GetOrAdd(result.ResultId, _ => new()).Enqueue(result.Status);
            return Task.CompletedTask;
        });
        _client = Configure.With(_activator)
            .Transport(t => t.UseInMemoryTransport(Network, $"jobs-tests-{Guid.NewGuid():N}"))
            .Serialization(s => s.UseSystemTextJson(options))
            .Options(o => { o.SetNumberOfWorkers(1); o.SetMaxParallelism(1); })
            .Start();
        await _client.Advanced.Topics.Subscribe(Nip);
    }

    /// <summary>
    /// Waits (bounded) until the daemon has published the last status for the message, and returns
    /// every status published for it, in order.
    /// </summary>
    public async Task<string[]> PublishedAsync(string id, CallbackStatus last)
    {
        await AgentHost.Eventually(() => Task.FromResult(_published.TryGetValue(id, out var statuses) && statuses.Contains(last.ToString())));
        return [.. _published[id]];
    }

    /// <summary>Fills the message's header (a new Id, the identifier unless set) and sends it to the agent's queue.</summary>
    public async Task<string> SendAsync(MessageBase message)
    {
        message.Id = Guid.NewGuid().ToString();
        message.SN = "1";
        message.NS = "ns1";
        message.Secret = "secret";
        message.Identifier ??= Nip;
        await _client.Advanced.Routing.Send(AgentHost.LocalLink, message);
        return message.Id;
    }

    /// <summary>The identifier's scheduler (KSeFLinkJobScope's).</summary>
    public Task<IScheduler> SchedulerAsync() => _agent.Scheduler(Nip);

    /// <summary>A session of the tests' own for the agent's NIP (another token), to put in KSeF what a message is about.</summary>
    internal async Task<SessionResponse> SessionAsync()
        => _session ??= await Kit.OpenAsync(Nip, KSeFApiFixture.Api.IssueToken(Nip));

    /// <summary>The KSeF number of a new invoice the agent's NIP issued, sent in the tests' own session.</summary>
    internal async Task<string> IssueInvoiceAsync(string number)
        => await Kit.SendAsync(await SessionAsync(), KSeFKit.Invoice(Nip, KSeFKit.NewNip(), number));

    /// <summary>The invoice body as the Link sends it: wrapped with the agent's payload pair.</summary>
    public string Wrap(string xml) => Services.GetRequiredService<IPayload>().Wrap(xml);

    /// <summary>
    /// Waits (bounded) until the result stored under the message Id reaches the expected status or
    /// fails, and returns its details.
    /// </summary>
    public async Task<Details> ResultAsync(string id, CallbackStatus expected, int timeoutSeconds = 30)
        => await ResultAsync(id, expected, _ => true, timeoutSeconds);

    /// <summary>As above, until the details also meet the condition (for a stage short of the last).</summary>
    public async Task<Details> ResultAsync(string id, CallbackStatus expected, Func<Details, bool> condition, int timeoutSeconds = 30)
    {
        var until = DateTime.UtcNow.AddSeconds(timeoutSeconds);
        while (true)
        {
            var result = await Db.GetResultAsync(id, true);
            if (result.Status == expected && condition(result.details!) || result.Status.ToString().EndsWith("_Failed", StringComparison.Ordinal) || DateTime.UtcNow > until)
            {
                Assert.True(result.Status == expected && condition(result.details!), $"result {id}: {result.Status} instead of {expected}; {result.details}");
                return result.details!;
            }
            await Task.Delay(50);
        }
    }

    /// <summary>The text of a stored file named in the details.</summary>
    public async Task<string> FileAsync(Details details, string name)
    {
        var file = Assert.Single(await Db.GetFilesAsync([details.Files![name]]));
        Assert.Equal(name, file.fileName);
        return Encoding.UTF8.GetString(file.content);
    }

    public async Task DisposeAsync()
    {
        _activator.Dispose();
        await _agent.DisposeAsync();
    }
}
