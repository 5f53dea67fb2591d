/*
 * Runs the agent inside the test process and checks what its background work leaves behind. Each
 * test starts an AgentHost with a list of identifiers, and sometimes extra settings, then polls
 * with AgentHost.Eventually until schedulers, jobs, the database or the stub Link listener reach
 * the expected state. Schedulers are found by identifier or by the root scheduler name. Results
 * are read through IKSeFLinkDbContext from the host's services, and outgoing calls are read from
 * the listener's recorded Requests.
 */
using System.Text.Json.Nodes;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Agent;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Jobs.All;
using KSeF.Link.Agent.Jobs.Main;
using KSeF.Link.Agent.Models.Options;
using KSeF.Link.Common.Models.Callback;
using File = System.IO.File;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Quartz;
using Quartz.Impl.Matchers;
using Rebus.Transport.InMem;

namespace KSeF.Link.Tests.Agent;

[Collection(AgentCollection.Name)]
public class AgentTests
{
    /// <summary>
    /// The identifier most tests start with; it also names that identifier's scheduler.
    /// </summary>
    private const string Nip = "5260250274";

    [Fact]
    public async Task Adding_an_identifier_starts_its_scheduler_and_removing_it_stops_it()
    {
        await using var agent = await AgentHost.RunAsync([Nip]);
        await AgentHost.Eventually(async () => await agent.FindScheduler(Nip) is { IsStarted: true });

        // Replacing the identifier set with two entries must add a started scheduler for the new
        // one while keeping Nip's.
        agent.SetIdentifiers(Nip, "1111111111");
        await AgentHost.Eventually(async () => await agent.FindScheduler("1111111111") is { IsStarted: true });

        // Dropping Nip from the set must stop its scheduler, seen as FindScheduler returning null,
        // while the identifier still listed keeps its own.
        agent.SetIdentifiers("1111111111");
        await AgentHost.Eventually(async () => await agent.FindScheduler(Nip) is null);
        Assert.NotNull(await agent.FindScheduler("1111111111"));
    }

    [Fact]
    public async Task CallbackJob_stores_the_result_for_a_local_Link_and_uploads_it_for_another()
    {
        await using var agent = await AgentHost.RunAsync([Nip]);
        await AgentHost.Eventually(async () => await agent.FindScheduler(Nip) is { IsStarted: true });
        var scheduler = await agent.Scheduler(Nip);
        var db = agent.Services.GetRequiredService<IKSeFLinkDbContext>();

        // With the agent's own Link (LocalLink) and no explicit id, the result is stored locally
        // under result-1, the id read back on the next line.
        await scheduler.TriggerJob<CallbackJob>(AgentHost.Context(Nip, AgentHost.LocalLink), CallbackStatus.InvoiceGet_Success, new Details(), false);
        await AgentHost.Eventually(async () => (await db.GetResultAsync("result-1", true)).Status == CallbackStatus.InvoiceGet_Success);

        // With RemoteLink the result is sent to the Link service instead: the listener must record
        // a request whose body holds the result id and the numeric status.
        await scheduler.TriggerJob<CallbackJob>(AgentHost.Context(Nip, AgentHost.RemoteLink, "result-2"), CallbackStatus.InvoiceGet_Processing, new Details(), false);
        await AgentHost.Eventually(() => Task.FromResult(agent.Link.Requests.Any(r =>
            r.Path == "/-548203088ns1-548203069" && r.Body.Contains("result-2") && r.Body.Contains(((int)CallbackStatus.InvoiceGet_Processing).ToString()))));
        // Nothing is stored locally for the remote Link, so the lookup falls back to Unknown.
        Assert.Equal(CallbackStatus.Unknown, (await db.GetResultAsync("result-2", false)).Status);
    }

    [Fact]
    public async Task A_lower_status_after_a_higher_one_is_not_sent_again()
    {
        // No identifiers are given, so no per-identifier scheduler runs and the callback client is
        // driven directly.
        await using var agent = await AgentHost.RunAsync([]);
        // The callback client is taken from a scope, while the database context comes from the
        // root provider.
        using var scope = agent.Services.CreateScope();
        var client = scope.ServiceProvider.GetRequiredService<IKSeFLinkCallbackClient>();
        var db = agent.Services.GetRequiredService<IKSeFLinkDbContext>();
        var context = AgentHost.Context(Nip, AgentHost.LocalLink);

        // Success is stored first and Processing follows; the stored status must stay Success, so
        // the lower status does not overwrite it.
        await client.CallbackAsync(CallbackStatus.InvoiceSend_Success, new Details(), context);
        await client.CallbackAsync(CallbackStatus.InvoiceSend_Processing, new Details(), context);

        Assert.Equal(CallbackStatus.InvoiceSend_Success, (await db.GetResultAsync(context.Id!, false)).Status);
    }

    [Fact]
    public async Task Heartbeat_reaches_the_Link_service()
    {
        await using var agent = await AgentHost.RunAsync([Nip]);

        // Only the agent's own timers drive this: the listener must eventually see a request on
        // the heartbeat path whose body carries the identifier.
        await AgentHost.Eventually(() => Task.FromResult(agent.Link.Requests.Any(r =>
            r.Path == "/-548203088ns1-548202864" && r.Body.Contains(Nip))));
    }

    [Fact]
    public async Task Refresh_writes_the_new_token_into_the_settings_file()
    {
        // The host is built before it starts so the listener's reply can be set first.
        var agent = new AgentHost();
        var token = AgentHost.Token("LINK0000000a0002", agent.Link.Url);
        // /auth/refresh answers with a new token for the same listener URL; every other path gets
        // an empty 200.
        agent.Link.Reply = path => path == "/auth/refresh" ? (200, new JsonObject { ["token"] = token, ["expires"] = "2030-01-01T00:00:00Z" }.ToJsonString()) : (200, "");
        await using var _ = await agent.StartAsync([Nip]);

        // The refresh job must write the token into Credentials.Link.Token in the settings file on
        // disk, not only into memory.
        await AgentHost.Eventually(() => Task.FromResult(
            JsonNode.Parse(File.ReadAllText(agent.SettingsPath))!["Credentials"]!["Link"]!["Token"]!.GetValue<string>() == token));
    }

    [Fact]
    public async Task Cleanup_deletes_results_older_than_the_setting()
    {
        // DeleteHistory 0 with a one-second background interval makes the cleanup job remove every
        // result almost at once.
        await using var agent = await AgentHost.RunAsync([], new() { ["DeleteHistory"] = 0, [AgentConstants.Settings.LinkBackgroundIntervalSeconds] = 1 });
        var db = agent.Services.GetRequiredService<IKSeFLinkDbContext>();

        await db.StoreResultAsync("old", Nip, CallbackStatus.InvoiceGet_Success, new Details());
        // A result may come without details.
        Assert.True(await db.StoreResultAsync("bare", Nip, CallbackStatus.InvoiceGet_Success, null));
        // An explicit delete with age 1 removes nothing because both results are new; the
        // background job, using DeleteHistory 0, must still remove both.
        Assert.Equal(0, await db.DeleteResultsAsync(1));

        await AgentHost.Eventually(async () => (await db.GetResultAsync("old", false)).Status == CallbackStatus.Unknown
            && (await db.GetResultAsync("bare", false)).Status == CallbackStatus.Unknown);
    }

    [Fact]
    public async Task The_root_scheduler_is_kept_in_LiteDB_and_the_bus_listens_on_the_Link_queue()
    {
        await using var agent = await AgentHost.RunAsync([]);
        var database = agent.Services.GetRequiredService<IOptions<LiteDBOptions>>().Value.Database!;

        await AgentHost.Eventually(async () => await agent.FindScheduler(AgentConstants.RootSchedulerName) is { IsStarted: true });
        // Stored ids are group, "_|_", then name, so each of the root scheduler's three Main jobs
        // needs both a job record and a trigger record.
        string[] keys = ["Main_|_HeartbeatJob", "Main_|_RefreshTokenJob", "Main_|_LinkBackgroundJob"];
        Assert.Subset(database.GetCollection("IJobDetail").FindAll().Select(d => d["_id"].AsString).ToHashSet(), keys.ToHashSet());
        Assert.Subset(database.GetCollection("IOperableTrigger").FindAll().Select(d => d["_id"].AsString).ToHashSet(), keys.ToHashSet());

        // Jobs scheduled in bulk are kept as well.
        var job = JobBuilder.Create<HeartbeatJob>().WithIdentity("bulk", "Tests").Build();
        ITrigger trigger = TriggerBuilder.Create().WithIdentity("bulk", "Tests").StartAt(DateTimeOffset.UtcNow.AddHours(1)).Build();
        // ScheduleJobs with replace set to true; the bulk job and trigger must also land in LiteDB
        // under Tests_|_bulk.
        await (await agent.Scheduler(AgentConstants.RootSchedulerName)).ScheduleJobs(new Dictionary<IJobDetail, IReadOnlyCollection<ITrigger>> { [job] = [trigger] }, true);
        Assert.NotNull(database.GetCollection("IJobDetail").FindById("Tests_|_bulk"));
        Assert.NotNull(database.GetCollection("IOperableTrigger").FindById("Tests_|_bulk"));
        // The bus input queue is named after the agent's LinkIdentifier, here LocalLink.
        Assert.True(agent.Services.GetRequiredService<InMemNetwork>().HasQueue(AgentHost.LocalLink));
    }

    [Fact]
    public async Task ScheduleRetry_waits_by_the_table_and_ends_past_it()
    {
        // Retry table: attempt 0 waits 10 s, attempt 9 waits 7200 s, and attempt 10 gives null,
        // meaning no further retry.
        Assert.Equal(10, AgentExtensions.NextRetrySeconds(0));
        Assert.Equal(7200, AgentExtensions.NextRetrySeconds(9));
        Assert.Null(AgentExtensions.NextRetrySeconds(10));

        var agent = new AgentHost();
        // Every Link reply is 400, so each remote callback is refused and takes the retry path.
        agent.Link.Reply = _ => (400, "");
        await using var _ = await agent.StartAsync([Nip]);
        await AgentHost.Eventually(async () => await agent.FindScheduler(Nip) is { IsStarted: true });
        var scheduler = await agent.Scheduler(Nip);
        var runs = new RunCounter();
        // The listener matches only CallbackJob.Key and counts completed runs, so the test can
        // wait for each run to finish.
        scheduler.ListenerManager.AddJobListener(runs, KeyMatcher<JobKey>.KeyEquals(CallbackJob.Key));
        var context = AgentHost.Context(Nip, AgentHost.RemoteLink);

        // A refused callback is retried after the table's first delay, with the count raised.
        await scheduler.TriggerJob<CallbackJob>(context, CallbackStatus.InvoiceGet_Success, new Details(), false);
        await AgentHost.Eventually(() => Task.FromResult(runs.Count == 1));
        // After one refused run the job must have exactly one trigger, with RetryCount raised from
        // 0 to 1.
        var retry = Assert.Single(await scheduler.GetTriggersOfJob(CallbackJob.Key));
        Assert.Equal(1, retry.JobDataMap.GetInt(KSeFLinkContextKeys.RetryCount));
        // The first delay is 10 s; allowing for time already spent, the trigger must start 5 to 10
        // s from now.
        Assert.InRange(retry.StartTimeUtc - DateTimeOffset.UtcNow, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(10));

        // Past the table, no retry is scheduled.
        var last = CallbackJob.Params(context, CallbackStatus.InvoiceGet_Success, new Details(), false);
        // RetryCount 10 is past the table, because NextRetrySeconds(10) is null.
        last[KSeFLinkContextKeys.RetryCount] = 10;
        await scheduler.TriggerJob(CallbackJob.Key, last);
        await AgentHost.Eventually(() => Task.FromResult(runs.Count == 2));
        // The only trigger left is still the first retry's, so this run scheduled none.
        Assert.Equal(retry.Key, Assert.Single(await scheduler.GetTriggersOfJob(CallbackJob.Key)).Key);
    }

    [Fact]
    public void GetLinkDetails_reads_a_good_token_and_refuses_a_bad_one()
    {
        var details = new LinkCredential { NS = "ns1", Secret = "s", Token = AgentHost.Token(AgentHost.LocalLink, "http://link/") }.GetLinkDetails();
        Assert.Equal((AgentHost.LocalLink, "local", "http://link/", "ns1"), (details.Id, details.Result, details.Via, details.NS));

        // A malformed token and a missing token both fail with ArgumentNullException.
        Assert.Throws<ArgumentNullException>(() => new LinkCredential { Token = "not-a-jwt" }.GetLinkDetails());
        Assert.Throws<ArgumentNullException>(() => new LinkCredential().GetLinkDetails());
    }

    /// <summary>
    /// Counts finished runs of the jobs it is registered for; the other listener callbacks do
    /// nothing.
    /// </summary>
    private sealed class RunCounter : IJobListener
    {
        private int _count;
        public int Count => _count;
        public string Name => nameof(RunCounter);
        public Task JobToBeExecuted(IJobExecutionContext context, CancellationToken cancellationToken = default) => Task.CompletedTask;
        public Task JobExecutionVetoed(IJobExecutionContext context, CancellationToken cancellationToken = default) => Task.CompletedTask;
        public Task JobWasExecuted(IJobExecutionContext context, JobExecutionException? jobException, CancellationToken cancellationToken = default)
        {
            // Scheduler threads raise the count while the test thread reads it, so the increment
            // is atomic.
            Interlocked.Increment(ref _count);
            return Task.CompletedTask;
        }
    }
}
