// Stands in for the Link service for local runs and tests: issues, checks and refreshes Link tokens.
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Common;
using Microsoft.IdentityModel.Tokens;

namespace KSeF.Link.Stubs.LinkService;

/// <summary>
/// Issues the Link token: a JWT signed with the stand-in's own HMAC key, carrying the claims the
/// agent reads (GetLinkDetails) and a <c>kid</c>.
/// </summary>
public sealed class LinkTokenIssuer
{
    public const string LinkIdentifier = nameof(LinkIdentifier);
    public const string LinkSerialNumber = nameof(LinkSerialNumber);
    public const string LinkEnvironment = nameof(LinkEnvironment);
    public const string LinkIssuer = nameof(LinkIssuer);
    public const string LinkAesIV = nameof(LinkAesIV);
    public const string LinkAesKey = nameof(LinkAesKey);
    public const string Kid = "kid";

    /// <summary>The claims a refresh carries over into the new token.</summary>
    private static readonly string[] LinkClaims = [LinkIdentifier, LinkSerialNumber, LinkEnvironment, LinkIssuer, LinkAesIV, LinkAesKey, Kid];

    private readonly SymmetricSecurityKey _key;
    private readonly string _kid;
    private readonly TimeSpan _lifetime;
    private readonly JwtSecurityTokenHandler _handler = new();

    public LinkTokenIssuer(byte[] key, string kid, TimeSpan lifetime)
    {
        _kid = kid;
        _key = new SymmetricSecurityKey(key) { KeyId = kid };
        _lifetime = lifetime;
    }

    /// <summary>
    /// The signing key: the given Base64 one, else the one kept in <paramref name="keyPath"/>, else
    /// a new one saved there.
    /// </summary>
    public static byte[] LoadOrCreateKey(string? base64, string keyPath)
    {
        if (!string.IsNullOrEmpty(base64))
        {
            return Convert.FromBase64String(base64);
        }
        if (System.IO.File.Exists(keyPath))
        {
            return Convert.FromBase64String(System.IO.File.ReadAllText(keyPath).Trim());
        }
        var key = RandomNumberGenerator.GetBytes(32);
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(keyPath))!);
        System.IO.File.WriteAllText(keyPath, Convert.ToBase64String(key));
        return key;
    }

    /// <summary>
    /// A new Link identifier: "linkservice" then the mark at index 11 ('a' local, 'b' otherwise) then
    /// a random part.
    /// </summary>
    public static string NewLinkIdentifier(bool local)
        => "linkservice" + (local ? 'a' : 'b') + "-" + Guid.NewGuid().ToString("N")[..12];

    /// <summary>
    /// A new AES value in the form IPayload.SetAesPair takes: Base64 of the random bytes encrypted
    /// with the Link's derived key.
    /// </summary>
    private static string NewAesValue(int length)
        => Convert.ToBase64String(RandomNumberGenerator.GetBytes(length).KsefLinkEncrypt(KSeFEnvironment.Prod));

    /// <summary>A new token for a new Link.</summary>
    public string Issue(string linkIdentifier, string environment, string issuer)
        => Create(new Dictionary<string, string>
        {
            [LinkIdentifier] = linkIdentifier,
            [LinkSerialNumber] = RandomNumberGenerator.GetInt32(10_000_000, 100_000_000).ToString(System.Globalization.CultureInfo.InvariantCulture),
            [LinkEnvironment] = environment,
            [LinkIssuer] = issuer,
            [LinkAesIV] = NewAesValue(16),
            [LinkAesKey] = NewAesValue(32),
            [Kid] = _kid,
        });

    /// <summary>
    /// The Link claims of a token this stand-in signed and that has not expired; null otherwise.
    /// </summary>
    public IReadOnlyDictionary<string, string>? Validate(string token)
    {
        try
        {
            _handler.ValidateToken(token, new TokenValidationParameters
            {
                IssuerSigningKey = _key,
                ValidateIssuerSigningKey = true,
                ValidateIssuer = false,
                ValidateAudience = false,
                ValidateLifetime = true,
                ClockSkew = TimeSpan.FromMinutes(1),
            }, out _);
            return ReadClaims(token);
        }
        catch (Exception e) when (e is SecurityTokenException or ArgumentException)
        {
            return null;
        }
    }

    /// <summary>A new token with the Link claims of <paramref name="claims"/> and a new lifetime.</summary>
    public string Refresh(IReadOnlyDictionary<string, string> claims)
        => Create(LinkClaims.Where(claims.ContainsKey).ToDictionary(c => c, c => claims[c]));

    public DateTimeOffset ExpiresOf(string token) => new(_handler.ReadJwtToken(token).ValidTo, TimeSpan.Zero);

    /// <summary>The payload claims of a readable JWT (no signature check); null when it is no JWT.</summary>
    public IReadOnlyDictionary<string, string>? ReadClaims(string? token)
    {
        if (string.IsNullOrEmpty(token) || !_handler.CanReadToken(token))
        {
            return null;
        }
        var claims = new Dictionary<string, string>();
        foreach (var claim in _handler.ReadJwtToken(token).Claims)
        {
            claims.TryAdd(claim.Type, claim.Value);
        }
        return claims;
    }

    private string Create(Dictionary<string, string> claims)
    {
        var now = DateTime.UtcNow;
        var token = _handler.CreateJwtSecurityToken(new SecurityTokenDescriptor
        {
            Issuer = claims.GetValueOrDefault(LinkIssuer),
            Subject = new ClaimsIdentity(claims.Select(c => new Claim(c.Key, c.Value))),
            IssuedAt = now,
            NotBefore = now,
            Expires = now.Add(_lifetime),
            SigningCredentials = new SigningCredentials(_key, SecurityAlgorithms.HmacSha256),
        });
        return _handler.WriteToken(token);
    }

    /// <summary>
    /// Makes sure the settings file holds a readable Link token: when it holds none (or one that is
    /// no JWT), issues one and writes Credentials.Link {NS, Service, Token, Secret} into the file,
    /// keeping everything else in it. A token whose LinkIssuer is another address (an earlier run
    /// on another port) is issued anew with the same claims and this issuer, as the daemon calls the
    /// Link REST API there. Returns the Link as it stands in the file afterwards.
    /// </summary>
    public LinkCredential EnsureLink(string settingsPath, LinkServiceOptions options, string issuer, out bool issued)
    {
        AppDataPaths.EnsureSettingsFile(settingsPath);
        var text = System.IO.File.ReadAllText(settingsPath);
        var root = (string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text))?.AsObject() ?? new JsonObject();
        var credentials = root[CommonConstants.KsefLink_CredentialStoragePath] as JsonObject;
        var link = credentials?[nameof(Common.Models.Settings.Credentials.Link)]?.Deserialize<LinkCredential>();

        issued = false;
        var claims = ReadClaims(link?.Token);
        if (link is not null && claims?.ContainsKey(LinkIdentifier) == true)
        {
            if (claims.GetValueOrDefault(LinkIssuer) == issuer)
            {
                return link;
            }
            link.Token = Refresh(new Dictionary<string, string>(claims) { [LinkIssuer] = issuer });
        }
        else
        {
            var identifier = NewLinkIdentifier(options.Local);
            link = new LinkCredential
            {
                NS = string.IsNullOrEmpty(options.NS) ? (string.IsNullOrEmpty(link?.NS) ? "ns" + Guid.NewGuid().ToString("N")[..10] : link.NS) : options.NS,
                Service = identifier,
                Token = Issue(identifier, options.Environment, issuer),
                Secret = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24)),
            };
        }
        credentials ??= new JsonObject();
        credentials[nameof(Common.Models.Settings.Credentials.Link)] = JsonSerializer.SerializeToNode(link);
        credentials[nameof(Common.Models.Settings.Credentials.KSeF)] ??= new JsonArray();
        root[CommonConstants.KsefLink_CredentialStoragePath] = credentials;
        System.IO.File.WriteAllText(settingsPath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        issued = true;
        return link;
    }
}
