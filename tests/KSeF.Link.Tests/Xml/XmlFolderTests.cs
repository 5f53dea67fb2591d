using System.Text;
using System.Text.Json.Nodes;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Common;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.Daemon.Models.Requests;
using KSeF.Link.Daemon.Models.Responses;
using KSeF.Link.Stubs.KSeFApi;
using KSeF.Link.Stubs.LinkService;
using KSeF.Link.Tests.Agent;
using KSeF.Link.Tests.KSeF;
using Microsoft.Extensions.DependencyInjection;
using Quartz;
using Details = KSeF.Link.Common.Models.Callback.Details;
using File = System.IO.File;

namespace KSeF.Link.Tests.Xml;

/// <summary>
/// The Link service stand-in running the daemon, with one KSeF identifier whose token the KSeF API
/// stand-in issued, and the XML folders as GetXmlProcessor reports them (the defaults under the
/// daemon's data folder), sending switched on through SetXmlProcessor.
/// </summary>
public sealed class XmlDaemon : IAsyncLifetime
{
    public string Nip { get; } = KSeFKit.NewNip();
    public string Folder { get; } = Directory.CreateTempSubdirectory("ksef-xml-").FullName;
    public LinkServiceStub Link { get; private set; } = null!;
    public XmlProcessor Folders { get; private set; } = null!;
    public IKSeFLinkDbContext Db => Link.DaemonServices!.GetRequiredService<IKSeFLinkDbContext>();
    public string SettingsPath => Path.Combine(Folder, "appsettings.json");

    public async Task InitializeAsync()
    {
        var token = KSeFApiFixture.Api.IssueToken(Nip);
        File.WriteAllText(SettingsPath, new JsonObject
        {
            ["Credentials"] = new JsonObject
            {
                ["KSeF"] = new JsonArray(new JsonObject
                {
                    ["Environment"] = (int)KSeFEnvironment.Test,
                    ["Identifier"] = Nip,
                    ["Key"] = "key",
                    ["RolesMask"] = KSeFApiStub.AllRoles,
                    ["AuthorisationToken"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(token)).KsefLinkEncrypt(KSeFEnvironment.Test)
                })
            }
        }.ToJsonString());

        // The status check after a send starts at once (the product waits 5 s).
        Link = await LinkServiceStub.StartAsync("http://127.0.0.1:0", SettingsPath, o =>
        {
            o.DaemonSettings["DelayCheckStatus"] = "0";
        });
        await AgentHost.Eventually(async () => await Link.DaemonServices!.GetRequiredService<ISchedulerFactory>().GetScheduler(Nip) is { IsStarted: true });

        Folders = await Link.RequestAsync<XmlProcessor>(new GetXmlProcessorRequest());
        await SetAsync(sending: true, retrieval: false);
    }

    /// <summary>Switches sending and retrieval (every second) as SetXmlProcessor does.</summary>
    public async Task SetAsync(bool sending, bool retrieval)
    {
        Folders.SendEnabled = sending;
        Folders.RetrieveEnabled = retrieval;
        Folders.RetrieveFrequency = TimeSpan.FromSeconds(1);
        var reply = await Link.RequestAsync<OperationResultResponse>(new SetXmlProcessorRequest { XmlProcessor = Folders });
        Assert.True(reply.Success, reply.ErrorMessage);
    }

    /// <summary>Puts the XML into the drop folder whole (written beside it, then moved in).</summary>
    public void Drop(string fileName, string xml)
    {
        var written = Path.Combine(Folder, fileName);
        File.WriteAllText(written, xml);
        File.Move(written, Path.Combine(Folders.DropPath, fileName));
    }

    /// <summary>The status file beside an XML, as the worker names it.</summary>
    public static string StatusFile(string folder, string fileName)
        => Path.Combine(folder, Path.GetFileNameWithoutExtension(fileName) + StringTable.Get(-8503617));

    /// <summary>The final results of the Link requests of one operation (their Ids are the stand-in's blobs).</summary>
    public async Task<(CallbackStatus Status, Details? Details)[]> ResultsAsync(string operation)
    {
        var results = new List<(CallbackStatus, Details?)>();
        foreach (var id in Link.Store.Blobs.Where(b => b.Value.Status.ToString().StartsWith(operation + "_")).Select(b => b.Key))
        {
            var result = await Db.GetResultAsync(id, true);
            results.Add((result.Status, result.details));
        }
        return results.ToArray();
    }

    public async Task DisposeAsync()
    {
        await Link.DisposeAsync();
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }
}

[Collection(AgentCollection.Name)]
public sealed class XmlFolderTests(XmlDaemon daemon) : IClassFixture<XmlDaemon>
{
    const string Failed = "S OnChanged metoda skončila chybou.";

    /// <summary>
    /// Both invoices reach KSeF through the agent, the one KSeF takes and the one it refuses (code 430:
    /// the NIP is no party). Both end in the error folder all the same: the pending status the
    /// worker writes after the send joins the Id and blob URL with the hidden separator -8503861,
    /// which is no '|', so the next step cannot split it and reports the failure instead of polling
    /// KSeF's verdict.
    /// </summary>
    [Fact]
    public async Task Dropped_invoices_reach_KSeF_and_land_in_Error_as_their_pending_status_is_not_split()
    {
        var taken = $"{daemon.Nip}_FV1.xml";
        var refused = $"{daemon.Nip}_FV2.xml";
        var other = KSeFKit.NewNip();
        daemon.Drop(taken, KSeFKit.Invoice(daemon.Nip, other, "FV/1"));
        daemon.Drop(refused, KSeFKit.Invoice(other, other, "FV/2"));

        foreach (var name in new[] { taken, refused })
        {
            var status = XmlDaemon.StatusFile(daemon.Folders.ErrorPath, name);
            await AgentHost.Eventually(() => Task.FromResult(File.Exists(status) && File.Exists(Path.Combine(daemon.Folders.ErrorPath, name))), 20);
            var text = File.ReadAllText(status);
            Assert.StartsWith(Failed, text);
            Assert.Contains(nameof(IndexOutOfRangeException), text);
        }
        Assert.Empty(Directory.GetFiles(daemon.Folders.DropPath));
        Assert.Empty(Directory.GetFiles(daemon.Folders.ProcessingPath));
        Assert.Empty(Directory.GetFiles(daemon.Folders.SentPath));

        // KSeF's verdicts, as the agent stored them: one KSeF number, one refusal.
        var ksefNumber = $"{daemon.Nip}-{KSeFKit.Today:yyyyMMdd}-";
        (CallbackStatus Status, Details? Details)[] results = [];
        await AgentHost.Eventually(async () => (results = await daemon.ResultsAsync("InvoiceSend")).Length == 2
            && results.All(r => r.Status == CallbackStatus.InvoiceCheckStatus_Success), 20);
        Assert.Single(results, r => r.Details!.ToString().Contains(ksefNumber));
    }

    /// <summary>
    /// The identifier comes from the file name (a NIP at its start): without one the Link API
    /// refuses the send, and the file lands in the error folder with the API's answer.
    /// </summary>
    [Fact]
    public async Task Dropped_file_without_a_NIP_in_its_name_is_refused_by_the_Link_API()
    {
        daemon.Drop("invoice.xml", KSeFKit.Invoice(daemon.Nip, KSeFKit.NewNip(), "FV/3"));

        var status = XmlDaemon.StatusFile(daemon.Folders.ErrorPath, "invoice.xml");
        await AgentHost.Eventually(() => Task.FromResult(File.Exists(status) && File.Exists(Path.Combine(daemon.Folders.ErrorPath, "invoice.xml"))), 20);
        var text = File.ReadAllText(status);
        Assert.StartsWith(Failed, text);
        Assert.Contains("identifier and invoiceXmlBase64 are required", text);
    }

    /// <summary>
    /// With no purchase invoice the incremental query the worker runs through the agent lists
    /// nothing, and the identifier's threshold moves. A purchase invoice is then listed, but the
    /// worker reads each listing entry by the hidden property names -8503448, -8503539 and
    /// -8503513, which the agent's listing does not have: nothing is written under the retrieve
    /// folder and the threshold stays before the invoice, so the next query lists it again.
    /// </summary>
    [Fact]
    public async Task Retrieval_queries_purchase_invoices_through_the_agent_and_keeps_the_threshold_while_a_listing_fails()
    {
        var before = DateTimeOffset.UtcNow;
        await daemon.SetAsync(sending: true, retrieval: true);
        try
        {
            await AgentHost.Eventually(() => Task.Run(() => Threshold() >= before), 30);

            var seller = KSeFKit.NewNip();
            var kit = new KSeFKit();
            var session = await kit.OpenAsync(seller, KSeFApiFixture.Api.IssueToken(seller));
            var ksefNumber = await kit.SendAsync(session, KSeFKit.Invoice(seller, daemon.Nip, "FZ/1"));
            JsonNode? header = null;
            await AgentHost.Eventually(async () => (header = await ListedAsync(ksefNumber)) is not null, 30);
            // The next query starts only once the worker is done with the listing.
            var queries = Queries();
            await AgentHost.Eventually(() => Task.FromResult(Queries() > queries), 30);

            Assert.True(Threshold() < header!["acquisitionTimestamp"]!.GetValue<DateTimeOffset>());
        }
        finally
        {
            await daemon.SetAsync(sending: true, retrieval: false);
        }
        Assert.False(Directory.Exists(Path.Combine(daemon.Folders.RetrievePath, daemon.Nip)));

        int Queries() => daemon.Link.Store.Blobs.Count(b => b.Value.Status.ToString().StartsWith("InvoiceQuery_"));

        DateTimeOffset? Threshold()
            => JsonNode.Parse(File.ReadAllText(daemon.SettingsPath))?["XmlProcessor"]?["RetrieveThresholds"]?[daemon.Nip] is { } at
                ? DateTimeOffset.Parse(at.GetValue<string>(), System.Globalization.CultureInfo.InvariantCulture)
                : null;

        // The invoice's header in the listing of a finished query, if one lists it.
        async Task<JsonNode?> ListedAsync(string ksefNumber)
        {
            foreach (var query in (await daemon.ResultsAsync("InvoiceQuery")).Where(r => r.Status == CallbackStatus.InvoiceQuery_Success))
                foreach (var file in await daemon.Db.GetFilesAsync(query.Details?.Files?.Values.ToArray() ?? []))
                    if (JsonNode.Parse(file.content, new JsonNodeOptions { PropertyNameCaseInsensitive = true })!.AsArray().FirstOrDefault(h => (string?)h!["ksefReferenceNumber"] == ksefNumber) is { } found)
                        return found;
            return null;
        }
    }
}
