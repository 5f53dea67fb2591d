/*
 * Sends each kind of daemon request over the in-memory bus through DaemonHost and checks the typed
 * reply. For requests that change settings, it also checks the JSON the daemon saved, read back by
 * Saved. Each test starts and disposes its own daemon, most on the Settings JSON: one KSeF
 * identifier, two result webhooks and an XML drop path. The tests belong to the daemon collection,
 * whose parallel runs are disabled because hosts share process-wide state. Close is the exception:
 * it launches the Link stub as a separate process and posts over HTTP, because closing ends the
 * whole process.
 */
using System.Text.Json.Nodes;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.Daemon.Models.Requests;
using KSeF.Link.Daemon.Models.Responses;
using KSeF.Link.Tests.Agent;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using File = System.IO.File;

namespace KSeF.Link.Tests.Daemon;

/// <summary>
/// One request of each kind sent over the bus to the daemon, and the rules they rest on.
/// </summary>
[Collection(DaemonCollection.Name)]
public sealed class DaemonRequestTests
{
    private const string Nip = "5260250274";

    /// <summary>
    /// RolesMask 6 is what the GetToken test reads back as Owner and InvoiceRead; only w2 carries a
    /// Status filter.
    /// </summary>
    private const string Settings = """
        {
          "Credentials": {
            "KSeF": [ { "Identifier": "5260250274", "Environment": "Test", "RolesMask": 6, "AuthorisationToken": "t1" } ]
          },
          "Webhooks": {
            "ResultWebhooks": [
              { "Id": "w1", "Url": "http://127.0.0.1:1/a" },
              { "Id": "w2", "Url": "http://127.0.0.1:1/b", "Status": "InvoiceSend_Success" }
            ]
          },
          "XmlProcessor": { "DropPath": "/tmp/drop-here" }
        }
        """;

    /// <summary>
    /// Rereads the file on every call, so each use shows what the daemon has saved at that moment.
    /// </summary>
    private static JsonNode Saved(DaemonHost daemon) => JsonNode.Parse(File.ReadAllText(daemon.SettingsPath))!;

    [Fact]
    public async Task Ping_replies_with_both_timestamps_and_version()
    {
        await using var daemon = await DaemonHost.StartAsync();

        // The sent timestamp must come back unchanged as PingTimestamp; PongTimestamp is the
        // daemon's own Unix milliseconds, checked to fall within the last minute.
        var reply = await daemon.RequestAsync<PingResponse>(new PingRequest { Timestamp = 42 });

        Assert.Equal(42, reply.PingTimestamp);
        Assert.InRange(reply.PongTimestamp, DateTimeOffset.UtcNow.AddMinutes(-1).ToUnixTimeMilliseconds(), DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        Assert.False(string.IsNullOrEmpty(reply.Version));
    }

    [Fact]
    public async Task GetToken_gives_link_token_and_identifiers_as_nip_environment_roles()
    {
        await using var daemon = await DaemonHost.StartAsync(Settings);

        // The reply's token is the one DaemonHost wrote into Credentials.Link, and its identifiers
        // come from the KSeF credentials.
        var reply = await daemon.RequestAsync<TokenResponse>(new GetTokenRequest());

        Assert.Equal(daemon.LinkToken, reply.Token);
        var identifier = Assert.Single(reply.Identifiers);
        Assert.Equal(Nip, identifier.NIP);
        Assert.Equal("Test", identifier.Environment);
        // The roles are the names of the flags in the stored RolesMask.
        Assert.Equal(["Owner", "InvoiceRead"], identifier.Roles);
    }

    [Fact]
    public async Task AddIdentifier_adds_and_replaces_a_present_one_only_on_override()
    {
        await using var daemon = await DaemonHost.StartAsync(Settings);

        // A new identifier is added; the present Nip is refused without Override.
        var added = await daemon.RequestAsync<OperationResultResponse>(new AddIdentifierRequest { Identifier = "1111111111", Environment = "demo", AuthorisationToken = "t2" });
        var refused = await daemon.RequestAsync<OperationResultResponse>(new AddIdentifierRequest { Identifier = Nip, Environment = "prod", AuthorisationToken = "t3" });
        // Snapshot taken between the refusal and the override, to prove the refusal left Nip's
        // token at t1.
        var kept = Saved(daemon)["Credentials"]!["KSeF"]!.AsArray();
        // With Override the present entry is replaced rather than duplicated, so two entries
        // remain.
        var overridden = await daemon.RequestAsync<OperationResultResponse>(new AddIdentifierRequest { Identifier = Nip, Environment = "prod", AuthorisationToken = "t3", Override = true });
        var saved = Saved(daemon)["Credentials"]!["KSeF"]!.AsArray();

        Assert.True(added.Success);
        Assert.False(refused.Success);
        Assert.Contains(Nip, refused.ErrorMessage);
        Assert.Equal("t1", kept.Single(x => (string)x!["Identifier"]! == Nip)!["AuthorisationToken"]!.GetValue<string>());
        Assert.True(overridden.Success);
        Assert.Equal(2, saved.Count);
        var replaced = saved.Single(x => (string)x!["Identifier"]! == Nip)!;
        Assert.Equal("t3", (string)replaced["AuthorisationToken"]!);
        // Environment names sent as text, such as prod and demo, are saved as the KSeFEnvironment
        // number.
        Assert.Equal((int)KSeFEnvironment.Prod, (int)replaced["Environment"]!);
        Assert.Equal((int)KSeFEnvironment.Demo, (int)saved.Single(x => (string)x!["Identifier"]! == "1111111111")!["Environment"]!);
    }

    [Fact]
    public async Task RemoveIdentifier_removes_it_and_an_unknown_one_is_reported_but_succeeds()
    {
        await using var daemon = await DaemonHost.StartAsync(Settings);

        // Removing an unknown identifier still reports success, but its message names the
        // identifier and the saved list is unchanged.
        var unknown = await daemon.RequestAsync<OperationResultResponse>(new RemoveIdentifierRequest { Identifier = "9999999999" });
        var countAfterUnknown = Saved(daemon)["Credentials"]!["KSeF"]!.AsArray().Count;
        var removed = await daemon.RequestAsync<OperationResultResponse>(new RemoveIdentifierRequest { Identifier = Nip });

        Assert.True(unknown.Success);
        Assert.Contains("9999999999", unknown.ErrorMessage);
        Assert.Equal(1, countAfterUnknown);
        Assert.True(removed.Success);
        // A real removal carries no message and leaves the KSeF list empty.
        Assert.Null(removed.ErrorMessage);
        Assert.Empty(Saved(daemon)["Credentials"]!["KSeF"]!.AsArray());
    }

    [Fact]
    public async Task SetLink_writes_the_link_credential()
    {
        await using var daemon = await DaemonHost.StartAsync(Settings);

        var reply = await daemon.RequestAsync<OperationResultResponse>(new SetLinkRequest { NS = "ns2", Service = "svc2", Token = "token2", Secret = "secret2" });

        Assert.True(reply.Success);
        var link = Saved(daemon)["Credentials"]!["Link"]!;
        Assert.Equal(("ns2", "svc2", "token2", "secret2"), ((string)link["NS"]!, (string)link["Service"]!, (string)link["Token"]!, (string)link["Secret"]!));
        Assert.Single(Saved(daemon)["Credentials"]!["KSeF"]!.AsArray());
    }

    [Fact]
    public async Task AddResultWebhook_adds_by_id_and_replaces_the_same_id()
    {
        await using var daemon = await DaemonHost.StartAsync(Settings);

        var added = await daemon.RequestAsync<OperationResultResponse>(new AddResultWebhookRequest { Webhook = new ResultWebhook { Id = "w3", Url = "http://127.0.0.1:1/c" } });
        // Reusing the id w1 replaces that webhook.
        var replaced = await daemon.RequestAsync<OperationResultResponse>(new AddResultWebhookRequest { Webhook = new ResultWebhook { Id = "w1", Url = "http://127.0.0.1:1/new", PostFiles = true } });

        Assert.True(added.Success && replaced.Success);
        var hooks = Saved(daemon)["Webhooks"]!["ResultWebhooks"]!.AsArray();
        // A replaced webhook is removed and appended at the end, so the order becomes w2, w3, w1
        // rather than keeping w1 first.
        Assert.Equal(["w2", "w3", "w1"], hooks.Select(x => (string)x!["Id"]!));
        Assert.Equal("http://127.0.0.1:1/new", (string)hooks[2]!["Url"]!);
    }

    [Fact]
    public async Task RemoveResultWebhook_removes_by_id()
    {
        await using var daemon = await DaemonHost.StartAsync(Settings);

        // Only the webhook with the given id is removed; w2 stays.
        var reply = await daemon.RequestAsync<OperationResultResponse>(new RemoveResultWebhookRequest { Id = "w1" });

        Assert.True(reply.Success);
        Assert.Equal("w2", (string)Assert.Single(Saved(daemon)["Webhooks"]!["ResultWebhooks"]!.AsArray())!["Id"]!);
    }

    [Fact]
    public async Task GetResultWebhooks_lists_the_settings()
    {
        await using var daemon = await DaemonHost.StartAsync(Settings);

        var reply = await daemon.RequestAsync<ResultWebhooksResponse>(new GetResultWebhooksRequest());

        // Webhooks are listed in settings order, and the Status filter comes back as its name.
        Assert.Equal(["w1", "w2"], reply.Webhooks.Select(x => x.Id));
        Assert.Equal("InvoiceSend_Success", reply.Webhooks[1].Status);
    }

    [Fact]
    public async Task GetResult_gives_a_stored_result_and_NotFound_for_an_unknown_id()
    {
        await using var daemon = await DaemonHost.StartAsync(Settings);
        var details = new global::KSeF.Link.Common.Models.Callback.Details();
        details.AddInfo("ReferenceNumber", "ref-1");
        details.AddKsefError(21405, "bad");
        // The result is written straight into the database, and the bus request must read it back
        // with its info and KSeF error details.
        await daemon.Services.GetRequiredService<IKSeFLinkDbContext>().StoreResultAsync("r1", Nip, CallbackStatus.InvoiceSend_Success, details);

        var stored = await daemon.RequestAsync<ResultResponse>(new GetResultRequest { ResultId = "r1", IncludeDetails = true });
        // An unknown id is still answered with a ResultResponse, carrying status NotFound and no
        // details.
        var unknown = await daemon.RequestAsync<ResultResponse>(new GetResultRequest { ResultId = "nope" });

        Assert.Equal(("r1", Nip, "InvoiceSend_Success"), (stored.ResultId, stored.Identifier, stored.Status));
        Assert.Equal("ref-1", stored.Details.Info["ReferenceNumber"].ToString());
        Assert.Equal("bad", stored.Details.KsefErrors[21405]);
        Assert.Equal(("nope", "NotFound"), (unknown.ResultId, unknown.Status));
        Assert.Null(unknown.Details);
    }

    [Fact]
    public async Task GetFiles_gives_stored_files_as_base64()
    {
        await using var daemon = await DaemonHost.StartAsync();
        // The stored file's id comes from the database and is asked for together with an id that
        // does not exist.
        var fileId = await daemon.Services.GetRequiredService<IKSeFLinkDbContext>().StoreFileAsync("r1", "invoice.xml", "<Faktura/>");

        var reply = await daemon.RequestAsync<FilesResponse>(new GetFilesRequest { FileIds = [fileId, "missing"] });

        // The missing id is skipped without failing the request, so exactly one file comes back,
        // its content as Base64 of the UTF-8 text.
        var file = Assert.Single(reply.Files);
        Assert.Equal((fileId, "invoice.xml", "<Faktura/>"), (file.FileId, file.FileName, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(file.FileData))));
        // A request without ids is answered with a failure.
        Assert.False((await daemon.RequestAsync<OperationResultResponse>(new GetFilesRequest())).Success);
    }

    [Fact]
    public async Task GetXmlProcessor_gives_the_settings_with_default_folders()
    {
        await using var daemon = await DaemonHost.StartAsync(Settings);

        // DropPath comes from the settings; SentPath and RetrievePath are unset there and default
        // to DaemonFolders names under the app environment path.
        var reply = await daemon.RequestAsync<XmlProcessor>(new GetXmlProcessorRequest());

        Assert.Equal("/tmp/drop-here", reply.DropPath);
        Assert.Equal(Path.Combine(AppDataPaths.GetAppEnvironmentPath(), DaemonFolders.ROOT, DaemonFolders.SENT), reply.SentPath);
        Assert.Equal(Path.Combine(AppDataPaths.GetAppEnvironmentPath(), DaemonFolders.ROOT, DaemonFolders.RETRIEVE), reply.RetrievePath);
    }

    [Fact]
    public async Task SetXmlProcessor_creates_the_folders_and_saves_them()
    {
        await using var daemon = await DaemonHost.StartAsync(Settings);
        // All folders are placed under the daemon's temporary folder so they are deleted with it.
        var root = Path.Combine(daemon.Folder, "xml");
        var settings = new XmlProcessor
        {
            SendEnabled = true,
            DropPath = Path.Combine(root, "drop"),
            ProcessingPath = Path.Combine(root, "processing"),
            SentPath = Path.Combine(root, "sent"),
            ErrorPath = Path.Combine(root, "error"),
            RetrievePath = Path.Combine(root, "retrieve"),
            RetrieveFrequency = TimeSpan.FromMinutes(5)
        };

        // A successful reply means all five folders now exist, created by the daemon.
        var reply = await daemon.RequestAsync<OperationResultResponse>(new SetXmlProcessorRequest { XmlProcessor = settings });

        Assert.True(reply.Success);
        Assert.All(new[] { "drop", "processing", "sent", "error", "retrieve" }, f => Assert.True(Directory.Exists(Path.Combine(root, f))));
        var monitor = daemon.Services.GetRequiredService<IOptionsMonitor<XmlProcessor>>();
        // The options monitor picks up the saved file only after a reload, so the test waits up to
        // 10 s before comparing values.
        await AgentHost.Eventually(() => Task.FromResult(monitor.CurrentValue.DropPath == settings.DropPath), 10);
        Assert.Equal((settings.SentPath, true, TimeSpan.FromMinutes(5)), (monitor.CurrentValue.SentPath, monitor.CurrentValue.SendEnabled, monitor.CurrentValue.RetrieveFrequency));
        // A fresh Get must return the saved paths, not the defaults.
        var read = await daemon.RequestAsync<XmlProcessor>(new GetXmlProcessorRequest());
        Assert.Equal(settings.RetrievePath, read.RetrievePath);
    }

    /// <summary>
    /// Close ends the process, so the daemon runs in its own process (the Link stand-in hosting it),
    /// and the request comes through the stand-in's bus forwarding.
    /// </summary>
    [Fact]
    public async Task Close_replies_then_the_process_exits()
    {
        // Walks up from the test output folder until the solution file is found, so the stub's
        // build path can be built from the repository root.
        var root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "KSeF.Link.sln"))) root = Path.GetDirectoryName(root)!;
        var folder = Directory.CreateTempSubdirectory("ksef-close-").FullName;
        // Runs the stub's Debug build; port 0 lets the system choose a free port, and the
        // environment points settings and data at a temporary folder.
        var start = new System.Diagnostics.ProcessStartInfo("dotnet", [Path.Combine(root, "stubs", "LinkService", "bin", "Debug", "net10.0", "KSeF.Link.Stubs.LinkService.dll"), "--LinkService:Url=http://127.0.0.1:0"])
        {
            RedirectStandardOutput = true,
            Environment = { ["AppsettingsJsonPath"] = Path.Combine(folder, "appsettings.json"), ["KSEFLINK_DATA"] = folder }
        };
        using var process = System.Diagnostics.Process.Start(start)!;
        try
        {
            string? line;
            // Reads standard output, waiting up to 60 s per line, until the stub prints its
            // address after "LinkService=".
            while ((line = await process.StandardOutput.ReadLineAsync().WaitAsync(TimeSpan.FromSeconds(60))) != null && !line.StartsWith("LinkService=")) { }
            Assert.NotNull(line);
            // Output is drained in the background so the child process is not blocked on a full
            // pipe.
            _ = process.StandardOutput.ReadToEndAsync();

            using var http = new HttpClient();
            // The request goes to the stub's bus forwarding endpoint for CloseRequest.
            var reply = await http.PostAsync(line!["LinkService=".Length..] + "bus/CloseRequest", new StringContent("{}", System.Text.Encoding.UTF8, "application/json"));
            // Spaces are removed and case is ignored, so any JSON formatting of success true
            // passes.
            Assert.Contains("\"success\":true", (await reply.Content.ReadAsStringAsync()).Replace(" ", ""), StringComparison.OrdinalIgnoreCase);

            // The daemon must reply first and then end the process, within 30 s and with exit code
            // 0.
            await process.WaitForExitAsync().WaitAsync(TimeSpan.FromSeconds(30));
            Assert.Equal(0, process.ExitCode);
        }
        finally
        {
            // If the process still runs after a failure, it is killed with its child processes.
            if (!process.HasExited) process.Kill(true);
        }
    }
}
