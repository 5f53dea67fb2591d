// Stands in for the Link service for local runs and tests: its HTTP routes.
using System.Text;
using System.Text.Json;
using System.Xml;
using System.Xml.Linq;
using KSeF.Link.Abstraction.KSeF.Models.Invoice;
using KSeF.Link.Abstraction.Link.Messages;
using KSeF.Link.Abstraction.Link.Messages.KSeF;
using KSeF.Link.Agent;
using KSeF.Link.ApiClient;
using KSeF.Link.Common;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.Daemon.Models.Requests;
using UploadedCallback = KSeF.Link.Common.Models.Callback.Callback;
using UploadedFile = KSeF.Link.Common.Models.Callback.File;

namespace KSeF.Link.Stubs.LinkService;

public sealed partial class LinkServiceStub
{
    /// <summary>The new token RefreshTokenJob reads.</summary>
    public sealed record RefreshReply(string Token, DateTimeOffset Expires);

    private void MapRoutes()
    {
        // The Link REST API the KSeF.Link.ApiClient client calls: each request becomes a Link message for the agent.
        App.MapPost("/api/invoice/send", async (HttpRequest request) =>
        {
            var body = await ReadAsync<InvoiceSend>(request);
            if (string.IsNullOrEmpty(body?.Identifier) || string.IsNullOrEmpty(body.InvoiceXmlBase64))
            {
                return Results.BadRequest("identifier and invoiceXmlBase64 are required");
            }
            string xml;
            try
            {
                xml = Encoding.UTF8.GetString(Convert.FromBase64String(body.InvoiceXmlBase64));
            }
            catch (FormatException)
            {
                return Results.BadRequest("invoiceXmlBase64 is no Base64");
            }
            return await SendAsync(new InvoiceSendMessage
            {
                Identifier = body.Identifier,
                InvoiceNumber = InvoiceNumberOf(xml),
                InvoiceBody = Payload.Wrap(xml),
            });
        });
        App.MapPost("/api/invoice/get", async (HttpRequest request) =>
        {
            var body = await ReadAsync<InvoiceGet>(request);
            if (string.IsNullOrEmpty(body?.Identifier) || string.IsNullOrEmpty(body.KsefReferenceNumber))
            {
                return Results.BadRequest("identifier and ksefReferenceNumber are required");
            }
            return await SendAsync(new InvoiceGetMessage(body.Identifier, body.KsefReferenceNumber));
        });
        App.MapPost("/api/invoice/query/incremental", async (HttpRequest request) =>
        {
            var body = await ReadAsync<InvoiceQueryIncremental>(request);
            if (string.IsNullOrEmpty(body?.Identifier))
            {
                return Results.BadRequest("identifier is required");
            }
            return await SendAsync(new InvoiceQueryMessage
            {
                Identifier = body.Identifier,
                Query = InvoiceQuery.Incremental,
                Params = new InvoiceQueryParamsIncremental((InvoiceSubject)(int)body.Subject, body.PageSkip, body.PageSize, body.PageLimit,
                    body.AcquisitionTimestampThresholdFrom, body.AcquisitionTimestampThresholdTo),
            });
        });

        // Result blobs and files, at the addresses handed out.
        App.MapGet("/blobs/{id}", (string id)
            => Store.GetBlob(id) is { } blob ? Results.Json(blob, Json) : Results.NotFound());
        App.MapGet("/files/{fileId}", (string fileId)
            => Store.GetFile(fileId) is { } file
                ? Results.File(Encoding.UTF8.GetBytes(file.Content), string.IsNullOrEmpty(file.ContentType) ? "application/octet-stream" : file.ContentType, file.Filename)
                : Results.NotFound());
        App.MapGet("/heartbeats", () => Results.Json(Store.Heartbeats, Json));
        App.MapGet("/heartbeats/last", ()
            => Store.LastHeartbeat is { } heartbeat ? Results.Json(heartbeat, Json) : Results.NotFound());
        App.MapGet("/link", () => Results.Json(new
        {
            LinkIdentifier,
            Link.NS,
            Link.Service,
            Local = LinkIdentifier.IsLocalResult(),
            BaseAddress,
            SettingsPath,
            Daemon = Bus is not null,
        }, Json));

        // Token refresh (RefreshTokenJob): a new token with the same claims for a valid bearer token.
        App.MapPost("/auth/refresh", (HttpRequest request) =>
        {
            var authorization = request.Headers.Authorization.ToString();
            const string bearer = "bearer ";
            var claims = authorization.StartsWith(bearer, StringComparison.OrdinalIgnoreCase)
                ? Tokens.Validate(authorization[bearer.Length..].Trim())
                : null;
            if (claims is null)
            {
                return Results.Unauthorized();
            }
            var token = Tokens.Refresh(claims);
            Logger.LogInformation("Token of {Identifier} refreshed", claims.GetValueOrDefault(LinkTokenIssuer.LinkIdentifier));
            return Results.Json(new RefreshReply(token, Tokens.ExpiresOf(token)), Json);
        });

        // Forwarding: a daemon request (reply awaited) or a Link message (one-way) posted as JSON.
        App.MapPost("/bus/{typeName}", async (string typeName, HttpRequest request) =>
        {
            var type = ResolveBusType(typeName);
            if (type is null)
            {
                return Results.NotFound($"{typeName} is neither a daemon request nor a Link message");
            }
            object? message;
            try
            {
                using var reader = new StreamReader(request.Body);
                var text = await reader.ReadToEndAsync();
                message = string.IsNullOrWhiteSpace(text) ? Activator.CreateInstance(type) : JsonSerializer.Deserialize(text, type, Json);
                if (message is InvoiceQueryMessage query && query.Params?.GetType() == typeof(InvoiceQueryParamsBase))
                {
                    query.Params = QueryParamsOf(query.Query, JsonDocument.Parse(text).RootElement) ?? query.Params;
                }
            }
            catch (JsonException e)
            {
                return Results.BadRequest(e.Message);
            }
            if (message is MessageBase linkMessage)
            {
                return await SendAsync(linkMessage);
            }
            if (Bus is null)
            {
                return Results.Problem("The daemon's bus is not running", statusCode: StatusCodes.Status503ServiceUnavailable);
            }
            try
            {
                var reply = await RequestAsync((BaseRequest)message!, cancellationToken: request.HttpContext.RequestAborted);
                request.HttpContext.Response.Headers["X-Reply-Type"] = reply.GetType().Name;
                return Results.Json(reply, Json);
            }
            catch (TimeoutException)
            {
                return Results.Problem($"No reply to {type.Name} within {Options.ReplyTimeout}", statusCode: StatusCodes.Status504GatewayTimeout);
            }
        });

        // Uploads from KSeFLinkCallbackClient: any POST whose path holds the Link's NS.
        App.MapPost("/{**path}", async (string? path, HttpRequest request) =>
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(Link?.NS) || !path.Contains(Link.NS, StringComparison.Ordinal))
            {
                return Results.NotFound();
            }
            JsonElement body;
            try
            {
                body = (await JsonDocument.ParseAsync(request.Body)).RootElement;
            }
            catch (JsonException e)
            {
                return Results.BadRequest(e.Message);
            }
            try
            {
                if (Has(body, nameof(UploadedFile.Filename)))
                {
                    return UploadFile(body.Deserialize<UploadedFile>(Json)!);
                }
                if (Has(body, nameof(Heartbeat.Identifiers)))
                {
                    return UploadHeartbeat(body.Deserialize<Heartbeat>(Json)!);
                }
                if (Has(body, nameof(UploadedCallback.Status)))
                {
                    return UploadCallback(body.Deserialize<UploadedCallback>(Json)!);
                }
            }
            catch (Exception e) when (e is JsonException or FormatException or System.Security.Cryptography.CryptographicException)
            {
                Logger.LogWarning("Upload to {Path} rejected: {Error}", path, e.Message);
                return Results.BadRequest(e.Message);
            }
            return Results.BadRequest("neither a callback, a file nor a heartbeat");
        });
    }

    private IResult UploadCallback(UploadedCallback callback)
    {
        if (string.IsNullOrEmpty(callback.Id) || !ChecksumMatches(callback, callback.Checksum))
        {
            Logger.LogWarning("Callback {Id} rejected: no Id or a wrong checksum", callback.Id);
            return Results.BadRequest("wrong checksum");
        }
        var details = string.IsNullOrEmpty(callback.Payload)
            ? null
            : JsonSerializer.Deserialize<Details>(Payload.Unwrap(callback.Payload), Json);
        var stored = Store.SetBlob(callback.Id, callback.Status, details);
        Logger.LogInformation("callback {Id} of {Identifier}: {Status}{Kept}", callback.Id, callback.Identifier, callback.Status, stored ? "" : " (older than the stored status, not kept)");
        return Results.Ok();
    }

    private IResult UploadFile(UploadedFile file)
    {
        if (string.IsNullOrEmpty(file.Id) || !ChecksumMatches(file, file.Checksum))
        {
            Logger.LogWarning("File {Filename} of {Id} rejected: no Id or a wrong checksum", file.Filename, file.Id);
            return Results.BadRequest("wrong checksum");
        }
        var content = string.IsNullOrEmpty(file.Content) ? "" : Payload.Unwrap(file.Content);
        var stored = Store.AddFile(file.Id, file.Identifier ?? "", file.Filename ?? "", file.ContentType ?? "", content, FileUrl);
        Logger.LogInformation("file {Filename} of {Id}: {Length} characters at {Url}", file.Filename, file.Id, content.Length, stored.Url);
        return Results.Text(stored.Url);
    }

    private IResult UploadHeartbeat(Heartbeat heartbeat)
    {
        if (heartbeat.Identifiers is null || !ChecksumMatches(heartbeat, heartbeat.Checksum))
        {
            Logger.LogWarning("Heartbeat from {Id} rejected: no identifiers or a wrong checksum", heartbeat.Id);
            return Results.BadRequest("wrong checksum");
        }
        Store.AddHeartbeat(heartbeat);
        Logger.LogInformation("heartbeat from {Id} identifiers [{Identifiers}] version {Version}", heartbeat.Id, string.Join(",", heartbeat.Identifiers), heartbeat.Version);
        return Results.Ok();
    }

    /// <summary>The sender sets Checksum = GetChecksum() of the upload before posting.</summary>
    private static bool ChecksumMatches(object upload, string? checksum)
        => !string.IsNullOrEmpty(checksum) && string.Equals(upload.GetChecksum(), checksum, StringComparison.OrdinalIgnoreCase);

    private static bool Has(JsonElement body, string name)
        => body.ValueKind == JsonValueKind.Object
           && body.EnumerateObject().Any(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));

    private async Task<IResult> SendAsync(MessageBase message)
    {
        if (Bus is null)
        {
            return Results.Problem("The daemon's bus is not running", statusCode: StatusCodes.Status503ServiceUnavailable);
        }
        return Results.Json(await SendMessageAsync(message), Json);
    }

    private static async Task<T?> ReadAsync<T>(HttpRequest request) where T : class
    {
        try
        {
            return await JsonSerializer.DeserializeAsync<T>(request.Body, Json);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>A daemon request (KSeF.Link.Daemon.Models) or a Link message (KSeF.Link.Abstraction) by its name or full name.</summary>
    private static Type? ResolveBusType(string name)
        => new[] { typeof(BaseRequest).Assembly, typeof(MessageBase).Assembly }
            .SelectMany(a => a.GetTypes())
            .Where(t => !t.IsAbstract && (typeof(BaseRequest).IsAssignableFrom(t) || typeof(MessageBase).IsAssignableFrom(t)))
            .FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)
                                 || string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase));

    /// <summary>An invoice query's params as the type its Query names (the property is declared as the base type).</summary>
    private static InvoiceQueryParamsBase? QueryParamsOf(InvoiceQuery query, JsonElement body)
    {
        var element = body.EnumerateObject().FirstOrDefault(p => string.Equals(p.Name, nameof(InvoiceQueryMessage.Params), StringComparison.OrdinalIgnoreCase)).Value;
        if (element.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        return query switch
        {
            InvoiceQuery.Detail => element.Deserialize<InvoiceQueryParamsDetail>(Json),
            InvoiceQuery.Incremental => element.Deserialize<InvoiceQueryParamsIncremental>(Json),
            InvoiceQuery.Range => element.Deserialize<InvoiceQueryParamsRange>(Json),
            _ => null,
        };
    }

    /// <summary>The invoice number of an FA invoice (its P_2 element), if the XML has one.</summary>
    private static string? InvoiceNumberOf(string xml)
    {
        try
        {
            return XDocument.Parse(xml).Descendants().FirstOrDefault(e => e.Name.LocalName == "P_2")?.Value;
        }
        catch (XmlException)
        {
            return null;
        }
    }
}
