/*
 * Sends processing results to the configured result webhooks as multipart form posts.
 * NotifyCallback reads the current webhook list on every call, so configuration changes take
 * effect without a restart, filters that list and calls Post for each matching webhook. Post fills
 * placeholders in the webhook URL, adds JSON parts for the four Details members and, when the
 * webhook asks for files, adds each file's bytes as fetched by GetByteLink from an address or from
 * the database. The same HttpClient serves both the file downloads and the posts.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.Common.Models.Settings;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Abstraction.Link.Models;
using System.Net.Http.Headers;
using System.Net.Http.Json;

/// <summary>
/// Http client for result callbacks
/// </summary>
/// <param name="logger">Logger</param>
/// <param name="webhooks">Webhooks</param>
/// <param name="dbContext">Database manager</param>
/// <param name="client">Http Client</param>
public sealed class FileContentFetcher(ILogger<FileContentFetcher> logger, IOptionsMonitor<Webhooks> webhooks, IKSeFLinkDbContext dbContext, HttpClient client) : ICallbackNotifier
{
    private readonly ILogger<FileContentFetcher> _logger = logger;
    private readonly IOptionsMonitor<Webhooks> _webhooks = webhooks;
    private readonly IKSeFLinkDbContext _dbContext = dbContext;
    private readonly HttpClient _client = client;

    /// <summary>
    /// Posts the result to each result webhook that matches it: a webhook with an Identifier or
    /// Status takes only results of that identifier or status name. A failed post is logged, not
    /// retried, and does not stop the others.
    /// </summary>
    public async Task NotifyCallback(CallbackStatus status, Details details, KSeFLinkContext context)
    {
        // A missing settings value or a null list yields an empty sequence, so no post is made.
        foreach (var webhook in _webhooks.CurrentValue?.ResultWebhooks ?? [])
        {
            // A webhook without a URL is skipped. An empty Identifier or Status acts as a
            // wildcard. For example, a webhook with Status set and no Identifier receives results
            // for every identifier, but only those whose status name matches.
            if (string.IsNullOrEmpty(webhook?.Url)
                || (!string.IsNullOrEmpty(webhook.Identifier) && webhook.Identifier != context.Identifier)
                || (!string.IsNullOrEmpty(webhook.Status) && webhook.Status != status.ToString()))
                continue;

            try
            {
                await Post(context, status, details, webhook);
            }
            catch (Exception ex)
            {
                // Errors thrown by Post, such as transport failures, are logged with the
                // unexpanded URL template, and the loop moves on to the next webhook.
                _logger.LogError(ex, $"{WebhookConst.CALLBACK_TIMEOUT}{webhook.Url}");
            }
        }
    }

    /// <summary>
    /// Get file content, downloaded from an address or read from the database.
    /// </summary>
    /// <param name="source">Address or file identifier</param>
    /// <returns>File content or null</returns>
    private async Task<ByteArrayContent?> GetByteLink(string source)
    {
        try
        {
            // A source that starts with the string-table prefix, compared case-insensitively, is
            // downloaded over HTTP. Any other source is treated as a file identifier in the
            // database.
            if (source.StartsWith(StringTable.Get(-8504033), StringComparison.InvariantCultureIgnoreCase))
            {
                using var response = await _client.GetAsync(source);
                // A non-success status falls through to return null, so Post leaves that file out.
                if (response.IsSuccessStatusCode)
                {
                    var content = new ByteArrayContent(await response.Content.ReadAsByteArrayAsync());
                    // Only the first value of the header is used, and it is parsed as the media
                    // type of the file part.
                    if (response.Content.Headers.TryGetValues(StringTable.Get(-8504062), out var values))
                        content.Headers.ContentType = MediaTypeHeaderValue.Parse(values.FirstOrDefault());
                    return content;
                }
            }
            else
            {
                // The database is queried with this single identifier. The third item of the first
                // match supplies the bytes, and no content type is set for it.
                var files = await _dbContext.GetFilesAsync(new string[] { source });
                if (files != null && CollectionUtil.HasItems(files))
                    return new ByteArrayContent(files.First().Item3);
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and swallowed, and null is returned, so one unreadable file does
            // not stop the whole post.
            _logger.LogError(ex, StringTable.Get(-8504003));
        }
        return null;
    }

    /// <summary>
    /// Post callback with data.
    /// </summary>
    /// <param name="context">KSeFLinkContext</param>
    /// <param name="status">CallbackStatus</param>
    /// <param name="details">Details</param>
    /// <param name="resultWebhook">Result webhook</param>
    public async Task Post(KSeFLinkContext context, CallbackStatus status, Details details, ResultWebhook resultWebhook)
    {
        // The placeholders are plain string replacements. The context values and the status name
        // are inserted without URL encoding.
        var url = resultWebhook.Url
        .Replace(WebhookConst.InternalId, context.Id)
        .Replace(WebhookConst.LinkRequestId, context.Identifier)
        .Replace(WebhookConst.Status, status.ToString());
        // For example, two KSeF errors and a null LinkErrors make the two count placeholders read
        // "2" and "0".
        var number = details.KsefErrors?.Count() ?? 0;
        url = url.Replace(WebhookConst.KsefErrors, number.ToString());
        number = details.LinkErrors?.Count() ?? 0;
        url = url.Replace(WebhookConst.LinkErrors, number.ToString());

        using var formContent = new MultipartFormDataContent();
        // Each part is named after its Details property and is serialized as JSON even when the
        // value is null.
        formContent.Add(JsonContent.Create(details.Info), nameof(Details.Info));
        formContent.Add(JsonContent.Create(details.Files), nameof(Details.Files));
        formContent.Add(JsonContent.Create(details.KsefErrors), nameof(Details.KsefErrors));
        formContent.Add(JsonContent.Create(details.LinkErrors), nameof(Details.LinkErrors));
        if (resultWebhook.PostFiles && details.Files != null && details.Files.Any())
        {
            foreach (var file in details.Files)
            {
                // File parts reuse the name "Files" and are told apart by using the dictionary key
                // as the file name. Entries with an empty key or value, or with content that could
                // not be fetched, are skipped.
                if (!string.IsNullOrEmpty(file.Key) && !string.IsNullOrEmpty(file.Value) && await GetByteLink(file.Value) is { } content)
                    formContent.Add(content, nameof(Details.Files), file.Key);
            }
        }
        // A non-success response only logs a warning and does not throw, so the catch in
        // NotifyCallback sees only exceptions.
        using var response = await _client.PostAsync(url, formContent);
        if (response.IsSuccessStatusCode)
            _logger.LogInformation($"{WebhookConst.CALLBACK_FINISHED}{url}");
        else
            _logger.LogWarning($"{WebhookConst.CALLBACK_TIMEOUT}{url} - {response.StatusCode}");
    }
}
