// Stands in for the Link service for local runs and tests: the stand-in's settings.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace KSeF.Link.Stubs.LinkService;

/// <summary>
/// Settings of the Link service stand-in. From the command line or the environment: section
/// <c>LinkService</c> (<c>LinkService:Url</c>, env <c>LinkService__Url</c>, ...) plus the daemon's own
/// <c>AppsettingsJsonPath</c> and <c>KSEFLINK_DATA</c>.
/// </summary>
public sealed class LinkServiceOptions
{
    public const string Section = "LinkService";

    /// <summary>Loopback address to listen on; port 0 takes a free port.</summary>
    public string Url { get; set; } = "http://127.0.0.1:5090";

    /// <summary>The daemon's settings file (its setting <c>AppsettingsJsonPath</c>); default: the daemon's own default.</summary>
    public string? SettingsPath { get; set; }

    /// <summary>
    /// The daemon's data folder (its setting <c>KSEFLINK_DATA</c>, an environment variable of the
    /// process, restored when the stand-in is disposed); default: the folder of <see cref="SettingsPath"/>
    /// when that is given, else the environment's.
    /// </summary>
    public string? DataPath { get; set; }

    /// <summary>Issue a local Link (identifier character 11 = 'a': results go to the daemon's LiteDB); false: 'b', results uploaded here.</summary>
    public bool Local { get; set; } = true;

    /// <summary>Value of the LinkEnvironment claim of an issued token.</summary>
    public string Environment { get; set; } = "Demo";

    /// <summary>The <c>kid</c> of issued tokens (header and claim).</summary>
    public string Kid { get; set; } = "environment-1";

    /// <summary>NS (public key name) of an issued Link; default: a new one.</summary>
    public string? NS { get; set; }

    /// <summary>HMAC-SHA256 signing key, Base64; default: kept in <c>linkservice.key</c> beside the settings file.</summary>
    public string? SigningKey { get; set; }

    /// <summary>Lifetime of issued and refreshed tokens.</summary>
    public TimeSpan TokenLifetime { get; set; } = TimeSpan.FromDays(30);

    /// <summary>How long a forwarded daemon request waits for its reply.</summary>
    public TimeSpan ReplyTimeout { get; set; } = TimeSpan.FromSeconds(30);

    /// <summary>Run the daemon in-process (through HostingConfiguration); false: the stand-in alone.</summary>
    public bool StartDaemon { get; set; } = true;

    /// <summary>More settings for the daemon (they win over the ones the stand-in sets).</summary>
    public IDictionary<string, string?> DaemonSettings { get; set; } = new Dictionary<string, string?>();

    /// <summary>Reads the options from configuration (section LinkService, AppsettingsJsonPath, KSEFLINK_DATA).</summary>
    public static LinkServiceOptions FromConfiguration(IConfiguration configuration)
    {
        var options = new LinkServiceOptions();
        var section = configuration.GetSection(Section);
        options.Url = section[nameof(Url)] ?? options.Url;
        options.SettingsPath = configuration[AppDataPaths.AppsettingsJsonPath] ?? section[nameof(SettingsPath)];
        options.DataPath = configuration["KSEFLINK_DATA"] ?? section[nameof(DataPath)];
        options.Local = section.GetValue(nameof(Local), options.Local);
        options.Environment = section[nameof(Environment)] ?? options.Environment;
        options.Kid = section[nameof(Kid)] ?? options.Kid;
        options.NS = section[nameof(NS)];
        options.SigningKey = section[nameof(SigningKey)];
        options.TokenLifetime = section.GetValue(nameof(TokenLifetime), options.TokenLifetime);
        options.ReplyTimeout = section.GetValue(nameof(ReplyTimeout), options.ReplyTimeout);
        options.StartDaemon = section.GetValue(nameof(StartDaemon), options.StartDaemon);
        foreach (var setting in section.GetSection(nameof(DaemonSettings)).AsEnumerable(makePathsRelative: true))
        {
            if (setting.Value is not null)
            {
                options.DaemonSettings[setting.Key] = setting.Value;
            }
        }
        return options;
    }
}
