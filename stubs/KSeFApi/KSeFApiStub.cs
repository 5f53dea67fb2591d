// Stands in for the KSeF API v1 for local runs and tests: its start (loopback only), RSA key pair, seeded tokens,
// routes, error replies and the in-memory records. Sessions.cs and Invoices.cs hold the route handlers.
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace KSeF.Link.Stubs.KSeFApi;

/// <summary>
/// A working stand-in for the KSeF API v1 routes the KSeF.Link client calls, under the base path <c>/api/</c>.
/// Everything lives in memory; one lock guards it.
/// </summary>
public sealed partial class KSeFApiStub : IAsyncDisposable
{
    /// <summary>KSeF v1 role names in bit order: owner = 2, invoice_read = 4, ..., vat_group_sub_unit = 131072.</summary>
    static readonly string[] RoleNames = ["owner", "invoice_read", "invoice_write", "payment_confirmation_write", "introspection",
        "credentials_read", "credentials_manage", "self_invoicing", "tax_representative", "enforcement_operations", "court_bailiff",
        "enforcement_authority", "subunit_manage", "local_government_unit", "local_government_sub_unit", "vat_group_unit", "vat_group_sub_unit"];
    static readonly string[] RoleDescriptions = ["Właściciel", "Dostęp do faktur", "Wystawianie faktur", "Potwierdzenia płatności",
        "Historia sesji", "Przeglądanie uprawnień", "Zarządzanie uprawnieniami", "Samofakturowanie", "Przedstawiciel podatkowy"];

    /// <summary>The mask of every role above (the roles a signed session gets, and a seeded token without a mask).</summary>
    public const int AllRoles = (1 << 18) - 2;

    static readonly JsonSerializerOptions Web = new(JsonSerializerDefaults.Web) { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly JsonNodeOptions CaseInsensitive = new() { PropertyNameCaseInsensitive = true };

    readonly object _gate = new();
    readonly RSA _rsa = RSA.Create(2048);
    readonly ILogger _log;
    readonly Dictionary<string, Challenge> _challenges = [];
    readonly Dictionary<string, Credential> _tokens = [];     // by the token's secret value
    readonly List<Credential> _credentials = [];               // granted credentials and tokens
    readonly Dictionary<string, Session> _sessions = [];       // by session token
    readonly Dictionary<string, Element> _elements = [];       // credential and token operations
    readonly Dictionary<string, Invoice> _invoices = [];       // by element reference number
    readonly Dictionary<string, (string Nip, string[] Numbers)> _payments = [];

    public WebApplication App { get; }

    /// <summary>Base64 of the public key's SPKI PEM text: the value of the client's KSEF_*_PUBLIC_KEY setting.</summary>
    public string PublicKey { get; }

    /// <summary>The address the client's KSEF_*_BASE_ADDRESS setting takes, e.g. http://127.0.0.1:5080/api/.</summary>
    public string BaseAddress { get; private set; } = "";

    /// <summary>
    /// Builds and starts the stand-in. Settings (section KSeFApi, from args or environment): Url (default
    /// http://127.0.0.1:5080; port 0 picks a free one), PrivateKeyPath (PEM, loaded, or written when missing),
    /// PublicKeyFile (receives <see cref="PublicKey"/>), Tokens (NIP:token[:rolesMask] separated by ';' or ',').
    /// </summary>
    public static async Task<KSeFApiStub> StartAsync(string[]? args = null, string? url = null)
    {
        var builder = WebApplication.CreateBuilder(args ?? []);
        var settings = builder.Configuration.GetSection("KSeFApi");
        url ??= settings["Url"] ?? "http://127.0.0.1:5080";
        var host = new Uri(url).Host;
        if (host != "localhost" && !(IPAddress.TryParse(host, out var ip) && IPAddress.IsLoopback(ip)))
        {
            throw new ArgumentException($"KSeFApi:Url must be a loopback address, not {url}");
        }
        builder.WebHost.UseUrls(url);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var stub = new KSeFApiStub(builder.Build(), settings["PrivateKeyPath"]);
        var tokens = settings.GetSection("Tokens");
        var seeds = tokens.Value?.Split([';', ','], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            ?? tokens.GetChildren().Select(x => x.Value ?? "");
        foreach (var seed in seeds)
        {
            var part = seed.Split(':');
            stub.AddToken(part[0], part[1], part.Length > 2 ? int.Parse(part[2], CultureInfo.InvariantCulture) : AllRoles, "seeded");
        }
        await stub.App.StartAsync();
        stub.BaseAddress = stub.App.Urls.First().TrimEnd('/') + "/api/";
        if (settings["PublicKeyFile"] is { Length: > 0 } file)
        {
            File.WriteAllText(file, stub.PublicKey);
        }
        stub._log.LogInformation("KSeF API stand-in at {BaseAddress}, public key {PublicKey}", stub.BaseAddress, stub.PublicKey);
        return stub;
    }

    KSeFApiStub(WebApplication app, string? keyPath)
    {
        App = app;
        _log = app.Services.GetRequiredService<ILoggerFactory>().CreateLogger("KSeFApiStub");
        if (File.Exists(keyPath))
        {
            _rsa.ImportFromPem(File.ReadAllText(keyPath));
        }
        else if (!string.IsNullOrEmpty(keyPath))
        {
            File.WriteAllText(keyPath, _rsa.ExportPkcs8PrivateKeyPem());
        }
        PublicKey = Convert.ToBase64String(Encoding.UTF8.GetBytes(_rsa.ExportSubjectPublicKeyInfoPem()));
        app.Use(Guard);
        MapRoutes(app.MapGroup("/api"));
        app.MapFallback(_ => throw Fail(404, 30012, "Nieprawidłowe wywołanie."));
    }

    /// <summary>A new KSeF authorisation token for the NIP with the given roles, for in-process tests.</summary>
    public string IssueToken(string nip, int rolesMask = AllRoles) => AddToken(nip, RandomNumberGenerator.GetHexString(64), rolesMask, "issued").Value!;

    public async ValueTask DisposeAsync()
    {
        await App.StopAsync();
        await App.DisposeAsync();
        _rsa.Dispose();
    }

    void MapRoutes(RouteGroupBuilder api)
    {
        On(api, "POST", "online/Session/AuthorisationChallenge", AuthorisationChallenge);
        On(api, "POST", "online/Session/InitToken", (c, body) => Init(body, signed: false));
        On(api, "POST", "online/Session/InitSigned", (c, body) => Init(body, signed: true));
        On(api, "GET", "online/Session/Status", SessionStatus);
        On(api, "GET", "online/Session", Terminate);
        On(api, "GET", "online/Session/Ref/{ref}", ElementStatus);
        On(api, "GET", "online/Session/Generate/InternalIdentifier/{digits}", InternalId);
        On(api, "POST", "online/Credentials/GenerateToken", GenerateToken);
        On(api, "POST", "online/Credentials/Grant", (c, body) => AlterCredentials(c, body, grant: true));
        On(api, "POST", "online/Credentials/Revoke", (c, body) => AlterCredentials(c, body, grant: false));
        On(api, "POST", "online/Credentials/RevokeToken", RevokeToken);
        On(api, "POST", "online/Query/Credential/Sync", QueryCredentials);
        On(api, "PUT", "online/Invoice", Send);
        On(api, "GET", "online/Invoice/Status/{ref}", InvoiceStatus);
        On(api, "GET", "online/Invoice/Get/{ksef}", GetInvoice);
        On(api, "POST", "online/Invoice/Query", Query);
        On(api, "POST", "online/Invoice/Hide", (c, body) => Visibility(c, body, hide: true));
        On(api, "POST", "online/Invoice/Show", (c, body) => Visibility(c, body, hide: false));
        On(api, "POST", "online/Payment/Identifier", RequestPayment);
        On(api, "GET", "online/Payment/Identifier/Status/{id}", PaymentStatus);
        On(api, "GET", "common/Status/{ref}", Upo);
    }

    /// <summary>Maps a handler that gets the request body as text; its reply is serialised under the lock as JSON.</summary>
    void On(RouteGroupBuilder api, string method, string path, Func<HttpContext, string, object> handle) =>
        api.MapMethods("/" + path, [method], async (HttpContext c) =>
        {
            var body = await new StreamReader(c.Request.Body).ReadToEndAsync();
            string json;
            lock (_gate)
            {
                json = JsonSerializer.Serialize(handle(c, body), Web);
            }
            return Results.Text(json, "application/json", Encoding.UTF8);
        });

    /// <summary>Logs each request; turns every failure into KSeF's exception reply (4xx, never 5xx).</summary>
    async Task Guard(HttpContext c, Func<Task> next)
    {
        _log.LogInformation("{Method} {Path}{Query}", c.Request.Method, c.Request.Path, c.Request.QueryString);
        try
        {
            await next();
        }
        catch (Exception e) when (!c.Response.HasStarted)
        {
            var (status, code) = e is KSeFError k ? (k.Status, k.Code) : (400, 21405);
            _log.LogWarning("{Method} {Path} -> {Status} {Code} {Message}", c.Request.Method, c.Request.Path, status, code, e.Message);
            c.Response.StatusCode = status;
            await c.Response.WriteAsJsonAsync(new
            {
                exception = new
                {
                    serviceCtx = "srvKSeFApiStub",
                    serviceCode = Ref("EX"),
                    serviceName = c.Request.Path.Value,
                    timestamp = Now(),
                    referenceNumber = (string?)null,
                    exceptionDetailList = new[] { new { exceptionCode = code, exceptionDescription = e.Message } }
                }
            }, Web);
        }
    }

    static KSeFError Fail(int status, int code, string description) => new(status, code, description);

    static DateTime Now()
    {
        var now = DateTime.UtcNow;
        return new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
    }

    /// <summary>A reference number such as 20240501-SE-0123456789ABCDEF0123 (date, kind, 20 hex digits).</summary>
    static string Ref(string kind) => $"{DateTime.UtcNow:yyyyMMdd}-{kind}-{RandomNumberGenerator.GetHexString(20)}";

    static string Route(HttpContext c, string name) => c.Request.RouteValues[name]?.ToString() ?? "";

    static JsonNode J(string body) => JsonNode.Parse(body, CaseInsensitive) ?? throw Fail(400, 21405, "Brak treści żądania.");

    static string? Text(JsonNode? n) => n is JsonValue v && v.TryGetValue<string>(out var s) ? s : n?.ToJsonString();

    static string? S(JsonNode? n, string name) => Text(n?[name]);

    static DateTime Date(string? text) => DateTime.Parse(text ?? throw Fail(400, 21405, "Brak wymaganej daty w kryteriach."),
        CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);

    /// <summary>Text of the element reached by descending through the given local names (namespaces ignored).</summary>
    static string? Leaf(XContainer? x, params string[] path)
    {
        foreach (var name in path)
        {
            x = x?.Descendants().FirstOrDefault(e => e.Name.LocalName == name);
        }
        return (x as XElement)?.Value.Trim();
    }

    static int Bit(string? role) => Array.IndexOf(RoleNames, role) is var i and >= 0 ? 2 << i : 0;

    static IEnumerable<string> Roles(int mask) => RoleNames.Where((_, i) => (mask & (2 << i)) != 0);

    static string Describe(string role) => Array.IndexOf(RoleNames, role) is var i and >= 0 and < 9 ? RoleDescriptions[i] : role;

    /// <summary>The roles named by roleType in a credentialsRoleList (the client writes it PascalCase).</summary>
    static int RoleMask(JsonNode? list) => (list as JsonArray)?.Aggregate(0, (mask, r) => mask | Bit(S(r, "roleType"))) ?? 0;

    sealed class KSeFError(int status, int code, string description) : Exception(description)
    {
        public int Status => status;
        public int Code => code;
    }

    sealed record Challenge(string Value, string Nip, DateTime Timestamp);

    sealed record Element(string Reference, string Nip, int Code, string Description);

    sealed class Session
    {
        public string Token = RandomNumberGenerator.GetHexString(64), Reference = Ref("SE"), Nip = "";
        public int Mask;
        public byte[]? Key, IV;
        public DateTime Opened = Now();
        public DateTime? Closed;
    }

    /// <summary>A granted credential (IdType pesel/nip/...) or a KSeF token (IdType token, Identifier = its reference, Value = the secret).</summary>
    sealed class Credential(string nip, string idType, string identifier)
    {
        public string Nip => nip;
        public string IdType => idType;
        public string Identifier => identifier;
        public string? Value, Description;
        public readonly Dictionary<string, DateTime> Roles = [];
        public DateTime Registered = Now();
        public DateTime? LastUse;
        public bool Revoked;
        public int Mask => Roles.Keys.Aggregate(0, (mask, r) => mask | Bit(r));
    }

    sealed class Invoice
    {
        public string Element = Ref("EE"), SessionRef = "", SenderNip = "", Hash = "", Description = "Faktura przetworzona pomyślnie.";
        public byte[] Xml = [];
        public int Code = 200;
        public string? Ksef, Number, Kind, Currency, SellerNip, SellerName, BuyerNip, BuyerName, AuthorizedNip;
        public string[] ThirdNips = [];
        public decimal Net, Vat, Gross;
        public bool P17, Hidden;
        public DateTime Acquired = Now(), IssueDate;
        public string? HidingReason, CancelationReason;
        public DateTime? HidingTimestamp, CancelationTimestamp;
        public bool IsParty(string nip) => SellerNip == nip || BuyerNip == nip || AuthorizedNip == nip || ThirdNips.Contains(nip);
    }
}
