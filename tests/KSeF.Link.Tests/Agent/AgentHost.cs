/*
 * Runs the daemon in-process for agent tests, on a fresh temporary folder and settings file, with
 * a local HttpListener standing in for the Link service. StartAsync writes a settings file with
 * KSeF credentials for the given identifiers, a Link token whose issuer is the listener, and
 * callback and refresh addresses pointing at the listener, then builds the daemon through
 * HostingConfiguration.Configure. The KSEFLINK_DATA variable is process-wide, which is one reason
 * the Agent collection runs without parallelization. Tests poll the daemon's state with
 * Eventually, and DisposeAsync stops the host, closes the listener, clears the variable and
 * removes the folder.
 */
using System.Collections.Concurrent;
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using System.Text.Json;
using System.Text.Json.Nodes;
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Common.Models.Settings;
using KSeF.Link.Agent.Models.Contexts;
using File = System.IO.File;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Quartz;

namespace KSeF.Link.Tests.Agent;

/// <summary>
/// Agent tests start the daemon, whose LiteDB is one per process: they run alone.
/// </summary>
[CollectionDefinition(Name, DisableParallelization = true)]
public sealed class AgentCollection
{
    public const string Name = "Agent";
}

/// <summary>
/// The daemon in-process through its composition, on its own data folder and settings file, with
/// a local HTTP listener playing the Link service.
/// </summary>
internal sealed class AgentHost : IAsyncDisposable
{
    /// <summary>
    /// Index 11 of each identifier is the local mark: "LINK" plus seven zeros is 11 characters, so
    /// 'a' lands at index 11 here and 'b' in RemoteLink.
    /// </summary>
    public const string LocalLink = "LINK0000000a0001";
    public const string RemoteLink = "LINK0000000b0001";

    public string Folder { get; } = Directory.CreateTempSubdirectory("ksef-agent-").FullName;
    public string SettingsPath => Path.Combine(Folder, "appsettings.json");
    public LinkListener Link { get; } = new();
    public IHost Host { get; private set; } = null!;
    public IServiceProvider Services => Host.Services;

    public static Task<AgentHost> RunAsync(string[] identifiers, Dictionary<string, object>? settings = null)
        => new AgentHost().StartAsync(identifiers, settings);

    public async Task<AgentHost> StartAsync(string[] identifiers, Dictionary<string, object>? settings = null)
    {
        var agent = this;
        // Putting the listener's URL in the token's LinkIssuer and in CallbackUrl and
        // RefreshTokenUrl sends all of the daemon's Link traffic to the listener.
        var json = new JsonObject
        {
            ["Credentials"] = new JsonObject
            {
                ["KSeF"] = new JsonArray(identifiers.Select(Credential).ToArray()),
                ["Link"] = new JsonObject { ["NS"] = "ns1", ["Secret"] = "secret", ["Token"] = Token(LocalLink, agent.Link.Url) }
            },
            ["CallbackUrl"] = agent.Link.Url,
            ["RefreshTokenUrl"] = agent.Link.Url
        };
        // Extra settings are written as top-level keys after the defaults, so a key such as
        // "CallbackUrl" replaces the default, and "Credentials" would replace the whole
        // credentials object.
        foreach (var (key, value) in settings ?? [])
            json[key] = JsonValue.Create(value);
        File.WriteAllText(agent.SettingsPath, json.ToJsonString());

        agent.Host = await StartDaemonAsync(agent.Folder, agent.SettingsPath);
        return agent;
    }

    /// <summary>
    /// The daemon as the program joins it, on this data folder and settings file.
    /// </summary>
    public static async Task<IHost> StartDaemonAsync(string folder, string settingsPath)
    {
        // This is process-wide, so two hosts in one process would share it; DisposeAsync sets it
        // back to null rather than to any earlier value.
        Environment.SetEnvironmentVariable("KSEFLINK_DATA", folder);
        // DisableDefaults adds none of the usual configuration sources, so the daemon's settings
        // come only from the path set below and the file it names.
        var builder = Microsoft.Extensions.Hosting.Host.CreateApplicationBuilder(new HostApplicationBuilderSettings
        {
            ContentRootPath = folder,
            DisableDefaults = true
        });
        builder.Configuration[AppDataPaths.AppsettingsJsonPath] = settingsPath;
        HostingConfiguration.Configure(builder);

        var host = builder.Build();
        await host.StartAsync();
        return host;
    }

    /// <summary>
    /// Writes the KSeF identifiers into the settings file (the daemon reloads it).
    /// </summary>
    public void SetIdentifiers(params string[] identifiers)
        => Services.GetRequiredService<IWritableOptions<Credentials>>().Update(credentials =>
            credentials.KSeF = identifiers.Select(i => Credential(i).Deserialize<KsefCredential>()!).ToList());

    /// <summary>
    /// Environment is written as the number of KSeFEnvironment.Test. The same node is used in the
    /// settings file and deserialized into KsefCredential by SetIdentifiers.
    /// </summary>
    public static JsonNode Credential(string identifier) => new JsonObject
    {
        ["Environment"] = (int)global::KSeF.Link.Abstraction.KSeF.KSeFEnvironment.Test,
        ["Identifier"] = identifier,
        ["Key"] = "key",
        ["AuthorisationToken"] = "token"
    };

    /// <summary>
    /// A Link token as the Link service issues it (unsigned here): char 11 of LinkIdentifier is 'a' for a local Link.
    /// </summary>
    public static string Token(string linkId, string issuer) => new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(claims:
    [
        new Claim("LinkIdentifier", linkId),
        new Claim("LinkSerialNumber", "1"),
        new Claim("LinkEnvironment", "test"),
        new Claim("LinkIssuer", issuer),
        new Claim("LinkAesIV", "iv"),
        new Claim("LinkAesKey", "key"),
        new Claim("kid", "environment-1")
    ]));

    /// <summary>
    /// NS "ns1" and Secret "secret" match the Link written into the settings file by StartAsync.
    /// </summary>
    public static KSeFLinkContext Context(string identifier, string queue, string id = "result-1")
        => new() { SN = "1", Id = id, NS = "ns1", Secret = "secret", Identifier = identifier, QueueName = queue };

    /// <summary>
    /// Uses a null-forgiving lookup, unlike FindScheduler, which returns null for a scheduler name
    /// that is not there.
    /// </summary>
    public Task<IScheduler> Scheduler(string name) => Services.GetRequiredService<ISchedulerFactory>().GetScheduler(name)!;

    public Task<IScheduler?> FindScheduler(string name) => Services.GetRequiredService<ISchedulerFactory>().GetScheduler(name);

    /// <summary>
    /// Polls every 50 ms until the condition holds. The deadline is checked only after a failed
    /// poll, so a condition already met never fails; with the default of 15 seconds that allows
    /// about 300 polls.
    /// </summary>
    public static async Task Eventually(Func<Task<bool>> condition, int timeoutSeconds = 15)
    {
        var until = DateTime.UtcNow.AddSeconds(timeoutSeconds);
        // A settings file read while the daemon rewrites it may be empty: such a read counts as not yet.
        while (!await Met(condition))
        {
            Assert.True(DateTime.UtcNow < until, "condition not met in time");
            await Task.Delay(50);
        }
    }

    /// <summary>
    /// Only JsonException and IOException count as not yet; any other exception from the condition
    /// propagates and fails the test at once.
    /// </summary>
    private static async Task<bool> Met(Func<Task<bool>> condition)
    {
        try
        {
            return await condition();
        }
        catch (Exception e) when (e is JsonException or IOException)
        {
            return false;
        }
    }

    /// <summary>
    /// An IOException while deleting the folder is ignored; other exceptions from the deletion
    /// propagate.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        await Host.StopAsync();
        Host.Dispose();
        Link.Dispose();
        Environment.SetEnvironmentVariable("KSEFLINK_DATA", null);
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }
}

/// <summary>
/// Plays the Link service on 127.0.0.1: records each request and answers with Reply (200 and an empty body by default).
/// </summary>
internal sealed class LinkListener : IDisposable
{
    private readonly HttpListener _listener = new();

    public LinkListener()
    {
        // Binds port 0 to get a free port from the OS, releases it, then reuses that number in the
        // HttpListener prefix.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(Url);
        _listener.Start();
        // The serving loop runs in the background and is never awaited; it ends when Dispose
        // closes the listener.
        _ = Task.Run(ServeAsync);
    }

    public string Url { get; }
    public ConcurrentQueue<(string Path, string Body)> Requests { get; } = new();
    /// <summary>
    /// Gets the request's absolute path; tests replace it to choose a status and body for each
    /// path.
    /// </summary>
    public Func<string, (int Status, string Body)> Reply { get; set; } = _ => (200, "");

    /// <summary>
    /// Handles one request at a time in arrival order, so requests are recorded in Requests in the
    /// order they were served.
    /// </summary>
    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            // GetContextAsync throws once the listener is closed, which ends the loop.
            try { context = await _listener.GetContextAsync(); }
            catch (Exception) { return; }
            var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
            var path = context.Request.Url!.AbsolutePath;
            // The request is enqueued before the reply is written, so a test can see it while the
            // client is still waiting for its response.
            Requests.Enqueue((path, body));
            var (status, text) = Reply(path);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            // Disposing the writer flushes the body into the output stream before Close sends the
            // response.
            await using (var writer = new StreamWriter(context.Response.OutputStream))
                await writer.WriteAsync(text);
            context.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();
}
