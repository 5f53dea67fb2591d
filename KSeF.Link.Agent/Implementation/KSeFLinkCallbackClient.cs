/*
 * Sends an agent's job results, files and heartbeats either to a local database or to a remote
 * callback service over HTTP, depending on the context's queue name. Callback statuses for each
 * job are remembered in a memory cache so that a status lower than the last one seen is not sent
 * again. Result payloads and file contents are wrapped with a payload wrapper before upload. Each
 * HTTP upload stamps a checksum on the message, posts it as JSON to a path that contains the
 * message's namespace, and treats only 200 or 201 as success.
 */
using System.Net.Http.Json;
using System.Reflection;
using System.Text.Json;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Models;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Common;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.Common.Models.Settings;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Net;
using Callback = KSeF.Link.Common.Models.Callback;

namespace KSeF.Link.Agent.Implementation;

public class KSeFLinkCallbackClient(ILogger<KSeFLinkCallbackClient> logger,
    IOptions<JsonSerializerOptions> serializerOptions,
    IOptionsSnapshot<Credentials> credentialsOptions,
    IKSeFLinkDbContext dbContext,
    IMemoryCache cache,
    IPayload payload,
    HttpClient httpClient)
: IKSeFLinkCallbackClient
{
    /// <summary>
    /// Built once per client instance from the injected payload and the Demo environment, and used
    /// for every wrap below.
    /// </summary>
    private readonly IPayload aesPayload = CommonConstants.KsefLinkAes(payload, KSeFEnvironment.Demo);

    /// <summary>
    /// Base address of the Link callback service when the setting CallbackUrl is not given.
    /// </summary>
    public static string CallbackUrl = "https://callback.link.example/";

    /// <summary>
    /// Null when the executing assembly carries no version.
    /// </summary>
    public static string Version = Assembly.GetExecutingAssembly().GetName().Version?.ToString();

    /// <summary>
    /// Each step is null-propagating, so the result is null when credentials, the Link part or its
    /// details are missing.
    /// </summary>
    public Task<string> GetQueueNameAsync() => Task.FromResult(credentialsOptions.Value?.Link?.GetLinkDetails()?.Id);

    public async Task<bool> CallbackAsync(CallbackStatus status, Details? details, KSeFLinkContext context)
    {
        // The cache key combines the context's Identifier and Id, so status ordering is tracked
        // per job and identifier.
        string key = c.fg(-548203469) + context.Identifier + c.fg(-548203428) + context.Id;
        // On the first call for a key the factory stores the incoming status, so lastStatus equals
        // status and the callback is sent; later calls return the cached status.
        CallbackStatus lastStatus = await cache.GetOrCreateAsync(key, async (entry) =>
        {
            return await Task.FromResult(status);
        });
        // Statuses are compared by their underlying enum values: if the cached value is 3 and the
        // new one is 2, nothing is sent and true is returned; an equal status is sent again, so a
        // failed send can be retried.
        if (lastStatus <= status)
        {
            try
            {
                return context.QueueName.IsLocalResult()
                    ? await dbContext.StoreResultAsync(context.Id, context.Identifier, status, details)
                    : await UploadCallbackAsync(new Callback.Callback
                    {
                        Sender = context.SN,
                        Id = context.Id,
                        Namespace = context.NS,
                        Secret = context.Secret,
                        Identifier = context.Identifier,
                        Status = status,
                        Payload = aesPayload.Wrap(JsonSerializer.Serialize(details, serializerOptions.Value)),
                    });
            }
            finally
            {
                // Runs even when the store or upload fails or throws, so the new status is cached
                // for four hours regardless of delivery.
                cache.Set(key, status, TimeSpan.FromHours(4));
            }
        }

        // Reached only when the status was skipped, because the sending branch returns from inside
        // the try.
        logger.LogDebug(key + c.fg(-548203436) + lastStatus + c.fg(-548203421) + status);
        
        return true;
    }

    public async Task<string> FileAsync(string filename, string content, string contentType, KSeFLinkContext context)
        => context.QueueName.IsLocalResult()
            ? await dbContext.StoreFileAsync(context.Id, filename, content)
            : await UploadFileAsync(new Callback.File
            {
                Sender = context.SN,
                Id = context.Id,
                Namespace = context.NS,
                Secret = context.Secret,
                Identifier = context.Identifier,
                Filename = filename,
                ContentType = contentType,
                Content = aesPayload.Wrap(content),
            });

    public Task<bool> HeartbeatAsync(LinkDetails? details, string[] identifiers) => UploadHeartbeatAsync(new Heartbeat
    {
        Sender = details.SN,
        Id = details.Id,
        Namespace = details.NS,
        Updated = DateTime.UtcNow,
        Identifiers = identifiers ?? [],
        Version = Version,
        Secret = details.Secret,
    });

    #region HTTP
    private async Task<bool> UploadCallbackAsync(Callback.Callback callback)
    {
        try
        {
            // The checksum is computed after all other fields are set, so it must stay the last
            // change before posting.
            callback.Checksum = callback.GetChecksum();
            logger.LogDebug(c.fg(-548203136) + callback);

            string url = c.fg(-548203088) + callback.Namespace + c.fg(-548203069);
            var response = await httpClient.PostAsJsonAsync(url, callback);
            return response.StatusCode is HttpStatusCode.OK or HttpStatusCode.Created;
        }
        catch (Exception e)
        {
            // Any exception, including network or serialization failures, is logged and turned
            // into a false result instead of propagating.
            logger.LogError(c.fg(-548203039), e);
        }
        return false;
    }

    public async Task<string> UploadFileAsync(Callback.File file)
    {
        try
        {
            file.Checksum = file.GetChecksum();
            logger.LogDebug(c.fg(-548203259) + file);

            string url = c.fg(-548203088) + file.Namespace + c.fg(-548203207);
            var response = await httpClient.PostAsJsonAsync(url, file);
            var respContent = await response.Content.ReadAsStringAsync();
            // On success the response body is handed back to FileAsync's caller; any other status
            // yields null.
            return response.StatusCode is HttpStatusCode.OK or HttpStatusCode.Created ? respContent : null;
        }
        catch (Exception e)
        {
            logger.LogError(c.fg(-548203173), e);
        }
        return null;
    }

    public async Task<bool> UploadHeartbeatAsync(Heartbeat heartbeat)
    {
        try
        {
            heartbeat.Checksum = heartbeat.GetChecksum();
            logger.LogDebug(c.fg(-548203165) + heartbeat);

            string url = c.fg(-548203088) + heartbeat.Namespace + c.fg(-548202864);
            var response = await httpClient.PostAsJsonAsync(url, heartbeat);
            return response.StatusCode is HttpStatusCode.OK or HttpStatusCode.Created;
        }
        catch (Exception e)
        {
            logger.LogError(c.fg(-548202801), e);
        }
        return false;
    }
    #endregion
}
