// Stands in for the KSeF API v1 for local runs and tests: authorisation (challenge, InitToken, InitSigned), sessions,
// KSeF tokens, credentials and the internal identifier.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace KSeF.Link.Stubs.KSeFApi;

public sealed partial class KSeFApiStub
{
    Credential AddToken(string nip, string value, int mask, string? description)
    {
        var token = new Credential(nip, "token", Ref("TK")) { Value = value, Description = description };
        foreach (var role in Roles(mask))
        {
            token.Roles[role] = token.Registered;
        }
        lock (_gate)
        {
            _tokens[value] = token;
            _credentials.Add(token);
        }
        return token;
    }

    /// <summary>The live session named by the SessionToken header; with roles, it must hold one of them or owner.</summary>
    Session Live(HttpContext c, params string[] roles)
    {
        if (!_sessions.TryGetValue(c.Request.Headers["SessionToken"].ToString(), out var session) || session.Closed is not null)
        {
            throw Fail(401, 21170, "Sesja nie istnieje lub została zakończona.");
        }
        if (roles.Length > 0 && (session.Mask & roles.Aggregate(Bit("owner"), (mask, r) => mask | Bit(r))) == 0)
        {
            throw Fail(403, 21301, $"Brak autoryzacji: sesja nie ma roli {string.Join(" ani ", roles)}.");
        }
        return session;
    }

    object AuthorisationChallenge(HttpContext c, string body)
    {
        var context = J(body)["contextIdentifier"];
        var nip = S(context, "identifier") ?? "";
        if (!string.Equals(S(context, "type"), "onip", StringComparison.OrdinalIgnoreCase) || !Regex.IsMatch(nip, @"^\d{10}$"))
        {
            throw Fail(400, 21405, "Nieprawidłowy identyfikator kontekstu: oczekiwano typu onip i 10-cyfrowego NIP.");
        }
        var challenge = new Challenge(Ref("CR"), nip, Now());
        _challenges[challenge.Value] = challenge;
        return new { timestamp = challenge.Timestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture), challenge = challenge.Value };
    }

    /// <summary>
    /// InitToken: the challenge must be one issued for the NIP; Token decrypts to "token|challenge ms" (the token, or
    /// Base64 of it, issued for that NIP and not revoked); the session gets the token's roles. InitSigned: the signature
    /// is not checked, the session gets every role. Either may carry the session's AES key (RSA) and IV.
    /// </summary>
    object Init(string body, bool signed)
    {
        XDocument doc;
        try
        {
            doc = XDocument.Parse(body);
        }
        catch (Exception e)
        {
            throw Fail(400, 21401, "Dokument nie jest zgodny ze schemą (xsd): " + e.Message);
        }
        var nip = Leaf(doc, "Context", "Identifier") ?? "";
        if (!_challenges.Remove(Leaf(doc, "Challenge") ?? "", out var challenge) || challenge.Nip != nip)
        {
            throw Fail(400, 21111, "Nieprawidłowe wyzwanie autoryzacyjne.");
        }
        // A signed request gets every role because its signature is never verified here, whereas
        // the real KSeF API validates the XAdES signature of InitSigned and rejects a request
        // whose signature does not verify.
        var session = new Session { Nip = nip, Mask = signed ? AllRoles : CheckToken(Leaf(doc, "Token"), challenge).Mask };
        if (doc.Descendants().Any(e => e.Name.LocalName == "Encryption"))
        {
            try
            {
                session.Key = _rsa.Decrypt(Convert.FromBase64String(Leaf(doc, "EncryptionKey", "Value") ?? ""), RSAEncryptionPadding.Pkcs1);
                session.IV = Convert.FromBase64String(Leaf(doc, "EncryptionInitializationVector", "Value") ?? "");
            }
            catch (Exception e) when (e is FormatException or CryptographicException)
            {
                session.Key = null;
            }
            if (session.Key?.Length != 32 || session.IV?.Length != 16)
            {
                throw Fail(400, 21405, "Nieprawidłowe szyfrowanie sesji: oczekiwano klucza AES-256 zaszyfrowanego RSA i 16-bajtowego IV.");
            }
        }
        _sessions[session.Token] = session;
        _log.LogInformation("Session {Reference} opened for {Nip} ({How}, roles {Mask}, {Encryption})", session.Reference, nip,
            signed ? "signed" : "token", session.Mask, session.Key is null ? "plain" : "encrypted");
        return new
        {
            timestamp = session.Opened,
            referenceNumber = session.Reference,
            sessionToken = new
            {
                token = session.Token,
                context = new
                {
                    contextIdentifier = new { type = "onip", identifier = nip },
                    contextName = new { type = "plain", tradeName = (string?)null, fullName = (string?)null },
                    credentialsRoleList = Roles(session.Mask).Select(r => new { type = signed ? "standard" : "token", roleType = r, roleDescription = Describe(r) })
                }
            }
        };
    }

    Credential CheckToken(string? encrypted, Challenge challenge)
    {
        string plain;
        try
        {
            plain = Encoding.UTF8.GetString(_rsa.Decrypt(Convert.FromBase64String(encrypted ?? ""), RSAEncryptionPadding.Pkcs1));
        }
        catch (Exception e) when (e is FormatException or CryptographicException)
        {
            throw Fail(400, 21113, "Nieprawidłowy token: nie daje się odszyfrować kluczem prywatnym KSeF.");
        }
        var cut = plain.LastIndexOf('|');
        var value = cut < 0 ? plain : plain[..cut];
        if (!_tokens.TryGetValue(value, out var token))
        {
            try
            {
                _tokens.TryGetValue(Encoding.UTF8.GetString(Convert.FromBase64String(value)), out token);
            }
            catch (FormatException)
            {
            }
        }
        if (token is null || token.Nip != challenge.Nip || token.Revoked)
        {
            throw Fail(400, 21113, "Nieprawidłowy token: nieznany, unieważniony lub wydany dla innego kontekstu.");
        }
        if (cut < 0 || plain[(cut + 1)..] != new DateTimeOffset(challenge.Timestamp).ToUnixTimeMilliseconds().ToString())
        {
            throw Fail(400, 21112, "Nieprawidłowy czas tokena: nie zgadza się z czasem wyzwania autoryzacyjnego.");
        }
        token.LastUse = Now();
        return token;
    }

    object SessionStatus(HttpContext c, string _)
    {
        var session = Live(c);
        return new
        {
            timestamp = Now(),
            referenceNumber = session.Reference,
            processingCode = 100,
            processingDescription = "Sesja interaktywna w toku.",
            numberOfElements = _invoices.Values.Count(i => i.SessionRef == session.Reference)
        };
    }

    object Terminate(HttpContext c, string _)
    {
        var session = Live(c);
        session.Closed = Now();
        _log.LogInformation("Session {Reference} of {Nip} terminated", session.Reference, session.Nip);
        return new { timestamp = session.Closed, referenceNumber = session.Reference, processingCode = 200, processingDescription = "Sesja interaktywna zakończona." };
    }

    /// <summary>Status of a credential grant/revoke, token revocation or generation, by its element reference number.</summary>
    object ElementStatus(HttpContext c, string _)
    {
        var session = Live(c, "credentials_read", "credentials_manage");
        if (!_elements.TryGetValue(Route(c, "ref"), out var element) || element.Nip != session.Nip)
        {
            throw Fail(404, 21175, "Nie znaleziono operacji o podanym numerze referencyjnym.");
        }
        return new
        {
            timestamp = Now(),
            referenceNumber = session.Reference,
            elementReferenceNumber = element.Reference,
            processingCode = element.Code,
            processingDescription = element.Description
        };
    }

    /// <summary>NIP-DDDDC: the digits padded to four, then a check digit (weights 1,3 over NIP and digits, mod 10).</summary>
    object InternalId(HttpContext c, string _)
    {
        var session = Live(c);
        var digits = Route(c, "digits");
        if (!Regex.IsMatch(digits, @"^\d{1,4}$"))
        {
            throw Fail(400, 21405, "Ciąg cyfr identyfikatora wewnętrznego musi mieć od 1 do 4 cyfr.");
        }
        digits = digits.PadLeft(4, '0');
        var check = (session.Nip + digits).Select((d, i) => (d - '0') * (i % 2 == 0 ? 1 : 3)).Sum() % 10;
        return new { timestamp = Now(), referenceNumber = session.Reference, internalIdentifier = $"{session.Nip}-{digits}{check}" };
    }

    Element NewElement(string nip, int code, string description)
    {
        var element = new Element(Ref("CE"), nip, code, description);
        _elements[element.Reference] = element;
        return element;
    }

    static object Accepted(Session session, Element element) => new
    {
        timestamp = Now(),
        referenceNumber = session.Reference,
        elementReferenceNumber = element.Reference,
        processingCode = 100,
        processingDescription = "Żądanie przyjęte do przetworzenia."
    };

    /// <summary>A new token for the session's NIP with the requested roles (no more than the session holds, unless owner).</summary>
    object GenerateToken(HttpContext c, string body)
    {
        var session = Live(c, "credentials_manage");
        var request = J(body)["generateToken"];
        var mask = RoleMask(request?["credentialsRoleList"]);
        if (mask == 0 || (session.Mask & Bit("owner")) == 0 && (mask & ~session.Mask) != 0)
        {
            throw Fail(400, 21405, "Nieprawidłowa lista ról tokena: pusta albo z rolami, których sesja nie ma.");
        }
        var token = AddToken(session.Nip, RandomNumberGenerator.GetHexString(64), mask, S(request, "description"));
        _elements[token.Identifier] = new Element(token.Identifier, session.Nip, 200, "Token wygenerowany.");
        _log.LogInformation("Token {Reference} generated for {Nip} with roles {Mask}", token.Identifier, session.Nip, mask);
        return new
        {
            timestamp = Now(),
            referenceNumber = session.Reference,
            elementReferenceNumber = token.Identifier,
            processingCode = 200,
            processingDescription = "Token wygenerowany.",
            authorisationToken = token.Value
        };
    }

    /// <summary>Grant adds the listed roles to the identifier's credential; revoke removes them (all when none listed).</summary>
    object AlterCredentials(HttpContext c, string body, bool grant)
    {
        var session = Live(c, "credentials_manage");
        var request = J(body)[grant ? "grantCredentials" : "revokeCredentials"];
        var (type, id) = (S(request?["credentialsIdentifier"], "type"), S(request?["credentialsIdentifier"], "identifier"));
        if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(id))
        {
            throw Fail(400, 21405, "Brak identyfikatora uprawnień (credentialsIdentifier).");
        }
        var mask = RoleMask(request?["credentialsRoleList"]);
        var credential = _credentials.FirstOrDefault(x => x.Nip == session.Nip && x.IdType == type && x.Identifier == id && !x.Revoked);
        if (grant)
        {
            if (mask == 0)
            {
                throw Fail(400, 21405, "Pusta lista ról do nadania.");
            }
            if (credential is null)
            {
                _credentials.Add(credential = new Credential(session.Nip, type, id));
            }
            foreach (var role in Roles(mask))
            {
                credential.Roles.TryAdd(role, Now());
            }
            return Accepted(session, NewElement(session.Nip, 200, "Uprawnienia nadane."));
        }
        if (credential is null)
        {
            return Accepted(session, NewElement(session.Nip, 410, "Brak uprawnień do odebrania dla wskazanego identyfikatora."));
        }
        foreach (var role in mask == 0 ? [.. credential.Roles.Keys] : Roles(mask))
        {
            credential.Roles.Remove(role);
        }
        if (credential.Roles.Count == 0)
        {
            credential.Revoked = true;
            if (credential.Value is null)
            {
                _credentials.Remove(credential);
            }
        }
        return Accepted(session, NewElement(session.Nip, 200, "Uprawnienia odebrane."));
    }

    /// <summary>Revokes a token of the session's NIP named by its reference number or by the token itself.</summary>
    object RevokeToken(HttpContext c, string body)
    {
        var session = Live(c, "credentials_manage");
        var number = S(J(body)["revokeToken"], "tokenNumber");
        var token = _credentials.FirstOrDefault(x => x.Nip == session.Nip && x.Value is not null && !x.Revoked && (x.Identifier == number || x.Value == number));
        if (token is null)
        {
            return Accepted(session, NewElement(session.Nip, 410, "Nie znaleziono aktywnego tokena o podanym numerze."));
        }
        token.Revoked = true;
        return Accepted(session, NewElement(session.Nip, 200, "Token unieważniony."));
    }

    /// <summary>Credentials and tokens of the session's NIP, optionally of one identifier, of persons or of tokens only.</summary>
    object QueryCredentials(HttpContext c, string body)
    {
        var session = Live(c, "credentials_read", "credentials_manage");
        var criteria = J(body)["queryCriteria"];
        var only = S(criteria?["credentialsIdentifier"], "identifier");
        var kind = S(criteria, "queryCredentialsTypeResultType")?.ToLowerInvariant();
        return new
        {
            timestamp = Now(),
            referenceNumber = session.Reference,
            credentialsList = _credentials
                .Where(x => x.Nip == session.Nip && (only is null || x.Identifier == only || x.Value == only)
                    && (kind is not ("token" or "person") || (x.Value is not null) == (kind == "token")))
                .Select(x => new
                {
                    type = x.Value is null ? "person" : "token",
                    identifier = new { type = x.IdType, identifier = x.Identifier },
                    credentialsRoleList = x.Roles.Select(r => new
                    {
                        type = "credentials_role",
                        roleType = r.Key,
                        roleDescription = Describe(r.Key),
                        startTimestamp = r.Value,
                        credentialsAssignmentType = "granted",
                        roleAssigningAuthorIdentifier = new { type = "onip", identifier = x.Nip }
                    }),
                    parent = (object?)null,
                    description = x.Description,
                    status = x.Revoked ? 2 : 1,
                    registrationTimestamp = x.Registered,
                    lastUseTimestamp = x.LastUse
                })
        };
    }
}
