/*
 * Background worker that retrieves invoices from a remote invoice API into a local folder tree and
 * sends dropped invoice files to that API. Retrieval runs per credential: it builds a time window
 * from a stored threshold, queues an incremental query, waits on PollCallback, reads each listing
 * file, fetches every listed invoice in parallel, writes an .xml and a .txt file for each, and
 * advances the stored threshold. Sending is driven by OnChanged, which uses a sidecar status file
 * beside each dropped file as a two-step state: send first, then check status and report.
 * PollCallback is shared by both paths and reads the stored result before falling back to the blob
 * URL. ExecuteAsync must run first so that _cancellationToken is set before the query and polling
 * calls use it.
 */
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.ApiClient;
using KSeF.Link.Common;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.Common.Models.Settings;
using KSeF.Link.Daemon.Models.Responses;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Details = KSeF.Link.Common.Models.Callback.Details;
using File = System.IO.File;

public sealed partial class XmlProcessingWorker : BackgroundService
{
    private readonly ILogger<XmlProcessingWorker> _logger;

    private readonly IKSeFLinkDbContext _dbContext;

    private readonly IHttpClientFactory _clientFactory;

    /// <summary>
    /// Credentials are read through CurrentValue on every call, so each client picks up the latest
    /// configuration.
    /// </summary>
    private readonly IOptionsMonitor<Credentials> _credentials;

    /// <summary>
    /// Settings are read from this monitor. Threshold changes are written through
    /// _xmlProcessorState instead.
    /// </summary>
    private readonly IOptionsMonitor<KSeF.Link.Daemon.Models.Responses.XmlProcessor> _xmlProcessor;

    private readonly IOptions<JsonSerializerOptions> _jsonOptions;

    private readonly IWritableOptions<KSeF.Link.Daemon.Models.Responses.XmlProcessor> _xmlProcessorState;

    /// <summary>
    /// Subscribes ApplySettings to setting changes. A change raised before ExecuteAsync runs sees a
    /// default _cancellationToken.
    /// </summary>
    private readonly IDisposable? _xmlProcessorSubscription;

    private readonly object _incrementalRetrieve = new object();

    /// <summary>
    /// Serializes directory creation during parallel saves and updates to the stored retrieval
    /// thresholds.
    /// </summary>
    private readonly object _fileOperationLock = new object();

    /// <summary>
    /// Captured in ExecuteAsync and passed to the incremental query, the invoice get and every
    /// PollCallback delay.
    /// </summary>
    private CancellationToken _cancellationToken;

    /// <summary>
    /// These fields are static and mutable, so every instance of the worker shares them.
    /// </summary>
    private static int SendingPollingMilliseconds = 60000;

    private static int RetrieveRangeDays = 60000;

    private bool _isBusy = false;

    private bool _exited = false;

    private FileSystemWatcher? _watcher;

    private System.Timers.Timer? _backgroundRetriever;

    private System.Timers.Timer? _backgroundSender;

    public XmlProcessingWorker(ILogger<XmlProcessingWorker> logger, IKSeFLinkDbContext dbContext, IHttpClientFactory clientFactory, IOptionsMonitor<Credentials> credentials, IOptionsMonitor<KSeF.Link.Daemon.Models.Responses.XmlProcessor> xmlProcessor, IOptions<JsonSerializerOptions> jsonOptions, IWritableOptions<KSeF.Link.Daemon.Models.Responses.XmlProcessor> xmlProcessorState)
    {
        _logger = logger;

        _dbContext = dbContext;

        _clientFactory = clientFactory;

        _credentials = credentials;

        _xmlProcessor = xmlProcessor;

        _xmlProcessorSubscription = _xmlProcessor.OnChange(ApplySettings);

        _jsonOptions = jsonOptions;

        _xmlProcessorState = xmlProcessorState;
    }

    /// <summary>
    /// Stores the host's token, applies the current settings once, then idles until the host stops.
    /// The actual work is started from ApplySettings and the handlers, not from this loop.
    /// </summary>
    protected override async Task ExecuteAsync(CancellationToken cancellationToken)
    {
        _logger.LogDebug($"{nameof(XmlProcessingWorker)} starting ...");

        _cancellationToken = cancellationToken;

        ApplySettings(_xmlProcessor.CurrentValue);

        while (!cancellationToken.IsCancellationRequested)
        {
            // When cancellation happens during this delay, Task.Delay throws. In that case the
            // method ends with that exception, and the stopped log below is skipped.
            await Task.Delay(5000, cancellationToken);
        }

        _logger.LogDebug($"{nameof(XmlProcessingWorker)} stopped.");
    }

    public override void Dispose()
    {
        // Ends the settings subscription so ApplySettings is no longer called after disposal.
        _xmlProcessorSubscription?.Dispose();

        base.Dispose();
    }

    /// <summary>
    /// Returns true only when the incremental query reports InvoiceQuery_Success. A null
    /// credential, any other status, or any exception returns false.
    /// </summary>
    private async Task<bool> RetrieveAsync(KsefCredential? cred = null)
    {
        if (cred == null)
            return false;

        try
        {
            // The start time is taken once. It is the upper bound of the query window and also the
            // new threshold, so invoices acquired while this run is going fall into the next
            // window.
            var retrieval = new { Start = DateTime.UtcNow };

            if (!_xmlProcessor.CurrentValue.RetrieveThresholds.TryGetValue(cred.Identifier, out var retrieveThresholdDate))
            {
                // With no stored threshold, the window starts at midnight UTC on the first day of
                // the current month. For example, on the 17th it covers roughly 16 days.
                retrieveThresholdDate = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1, 0, 0, 0, DateTimeKind.Utc);
            }
            else
            {
                retrieveThresholdDate = retrieveThresholdDate.ToUniversalTime();
            }

            // A stored threshold 360 or more days before the start is replaced by the month-start
            // default, so the window never spans a year or more.
            if (retrieval.Start.Subtract(retrieveThresholdDate).TotalDays >= 360)
            {
                retrieveThresholdDate = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1, 0, 0, 0, DateTimeKind.Utc);
            }

            // A threshold in the future would give an inverted window, so it falls back to the
            // month start as well.
            if (retrieveThresholdDate > DateTime.UtcNow)
                retrieveThresholdDate = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1, 0, 0, 0, DateTimeKind.Utc);

            try
            {
                var client = CreateInvoiceClient(_credentials.CurrentValue);

                // PageSkip 0 and PageSize 20 are sent as fixed values. Paging of the listing
                // itself is left to the service.
                var query = new InvoiceQueryIncremental()
                {
                    Identifier = cred.Identifier,
                    Subject = InvoiceQueryIncrementalSubject.Subject2,
                    AcquisitionTimestampThresholdFrom = retrieveThresholdDate,
                    AcquisitionTimestampThresholdTo = retrieval.Start,
                    PageSkip = 0,
                    PageSize = 20,
                    PageLimit = 0
                };

                var result = await client.IncrementalAsync(query, _cancellationToken);

                // Arguments are a 5-second delay, no effective timeout and at most 1000 attempts,
                // so waiting is bounded to roughly 5000 seconds of delays.
                var callback = await PollCallback(result.Id, result.BlobUrl?.ToString(), 5, _cancellationToken, IsPending, int.MaxValue, 1000);

                if (callback.Status == CallbackStatus.InvoiceQuery_Success)
                {
                    if (callback.Details?.Files?.Any() == true)
                    {
                        _logger.LogInformation($"RetrieveAsync({cred.Identifier}, {retrieveThresholdDate}, {retrieval.Start}) => [(Id: {callback.Details.Info?.GetValueOrDefault("Id")?.ToString()})]");

                        // Every listing file is downloaded concurrently. A listing that fails to
                        // load throws, and the threshold stays so the window is queried again.
                        var files = callback.Details.Files!.Select(x => DownloadFiles(x.Value)).ToArray();

                        await Task.WhenAll(files);

                        // Result is safe to read here because WhenAll has completed every task.
                        // Tuples are (reference number, identifier, name).
                        var listFiles = files.SelectMany(x => x.Result).ToArray();

                        if (listFiles.Any())
                        {
                            // Failures are caught per entry inside the body, so one bad invoice
                            // does not stop the others or prevent the threshold update.
                            await Parallel.ForEachAsync(listFiles, _cancellationToken, async (entry, ct) =>
                            {
                                try
                                {
                                    // The tuple order is swapped on return: FetchInvoice yields
                                    // (identifier, reference number, name, bytes). So
                                    // invoice.Item2 below is the reference number.
                                    var invoice = await FetchInvoice(cred, entry.Item1, entry.Item2, entry.Item3);

                                    if (invoice.Item4 != null)
                                    {
                                        // The first 10 characters of the reference number form the
                                        // date part of the file name. A shorter value throws and
                                        // is logged by the per-entry catch.
                                        var createdDate = invoice.Item2.Substring(0, 10);

                                        // Files go to RetrievePath/credential identifier/entry
                                        // name. The .txt file shares the .xml base name and holds
                                        // the reference number.
                                        var folder = Path.Combine(_xmlProcessor.CurrentValue.RetrievePath, cred.Identifier, entry.Item3);
                                        var fileXml = Path.Combine(folder, Modulo11(string.Concat(createdDate, StringTable.Get(-8510487), invoice.Item1)) + ".xml");
                                        var fileTxt = Path.Combine(folder, $"{Path.GetFileNameWithoutExtension(fileXml)}.txt");

                                        lock (_fileOperationLock)
                                        {
                                            if (!Directory.Exists(folder))
                                            {
                                                Directory.CreateDirectory(folder);
                                            }
                                        }

                                        // The writes happen outside the lock. Entries that map to
                                        // the same name overwrite each other.
                                        File.WriteAllBytes(fileXml, invoice.Item4);
                                        File.WriteAllText(fileTxt, invoice.Item2);
                                    }
                                }
                                catch (Exception e)
                                {
                                    _logger.LogError(e, $"FilesRetrieved({entry.Item1}, {entry.Item2}, {entry.Item3})");
                                }
                            });
                        }
                        else
                        {
                            _logger.LogWarning($"RetrieveInvoice({cred.Identifier}, {retrieveThresholdDate}, {retrieval.Start})");
                        }

                        files = null;
                    }
                    else
                    {
                        _logger.LogInformation($"RetrieveInvoice({cred.Identifier}, {retrieveThresholdDate}, {retrieval.Start}) => [(Id: {callback.Details.Info?.GetValueOrDefault("Id")?.ToString()})]");
                    }

                    // The threshold advances only when the callback reports InvoiceQuery_Success.
                    // Any other status or exception leaves it unchanged, so the same window is
                    // queried again next time. Individual files that failed to save are not
                    // retried once it advances.
                    lock (_fileOperationLock)
                    {
                        _xmlProcessorState.Update(p => p.RetrieveThresholds[cred.Identifier] = retrieval.Start);
                    }

                    return true;
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"RetrieveAsync({cred.Identifier}, {retrieveThresholdDate}, {retrieval.Start})");
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, StringTable.Get(-8503653));
        }

        return false;
    }

    /// <summary>
    /// Returns null bytes when the status is not InvoiceGet_Success or no file is listed. The caller
    /// then saves nothing for that entry. Only the first listed file is used.
    /// </summary>
    private async Task<(string, string, string, byte[]?)> FetchInvoice(KsefCredential cred, string referenceNumber, string identifier, string name)
    {
        // The client is built anew for each invoice, using the current credentials.
        var client = CreateInvoiceClient(_credentials.CurrentValue);

        var result = await client.GetAsync(new InvoiceGet() { Identifier = cred.Identifier, KsefReferenceNumber = referenceNumber }, _cancellationToken);

        var callback = await PollCallback(result.Id, result.BlobUrl?.ToString(), 5, _cancellationToken, IsPending, int.MaxValue, 1000);

        if (callback.Status == CallbackStatus.InvoiceGet_Success)
        {
            var file = callback.Details?.Files?.Select(x => x.Value).FirstOrDefault();

            if (!string.IsNullOrEmpty(file))
            {
                byte[]? response = null;

                // The prefix check here is case-sensitive, unlike the one in DownloadFiles.
                // Anything else is treated as a stored file key.
                if (file.StartsWith("http"))
                {
                    var http = _clientFactory.CreateClient(LogMessages.HttpClientName);

                    var httpResponse = await http.GetAsync(file);

                    // A non-success HTTP status throws, and the caller's per-entry catch logs it.
                    httpResponse.EnsureSuccessStatusCode();

                    response = await httpResponse.Content.ReadAsByteArrayAsync();
                }
                else
                {
                    var storedFiles = await _dbContext.GetFilesAsync(new[] { file });

                    // First throws when the store returns nothing for the key. That exception also
                    // reaches the caller's catch.
                    response = storedFiles.First().Item3;
                }

                return (identifier, referenceNumber, name, response);
            }
            else
            {
                _logger.LogWarning($"Files(..) => {callback.Details}");
            }
        }

        return (identifier, referenceNumber, name, null);
    }

    /// <summary>
    /// Each listing is a JSON array of objects. Three properties are read from each one, and
    /// missing properties throw into the catch below. Any failure is logged and rethrown, so the
    /// retrieval ends without moving the threshold.
    /// </summary>
    private async Task<(string, string, string)[]> DownloadFiles(string url)
    {
        var list = new List<(string, string, string)>();

        try
        {
            var json = string.Empty;

            if (url.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
            {
                // Download failures surface as exceptions and go through the catch below.
                var response = await _clientFactory.CreateClient(LogMessages.HttpClientName).GetAsync(url);

                response.EnsureSuccessStatusCode();

                json = await response.Content.ReadAsStringAsync();
            }
            else
            {
                var files = await _dbContext.GetFilesAsync(new[] { url });

                // Stored content is decoded from UTF-8 bytes before parsing.
                json = files.First().Item3.FromUtf8Bytes();
            }

            using var document = JsonDocument.Parse(json);
            // EnumerateArray throws if the root is not an array. GetString may return null, which
            // is kept in the tuple as it is.
            foreach (var element in document.RootElement.EnumerateArray())
            {
                list.Add((
                    element.GetProperty(StringTable.Get(-8503448)).GetString(),
                    element.GetProperty(StringTable.Get(-8503539)).GetString(),
                    element.GetProperty(StringTable.Get(-8503513)).GetString()));
            }
        }
        catch (Exception e)
        {
            _logger.LogWarning($"{StringTable.Get(-8503341)}{e}");
            throw;
        }

        return list.ToArray();
    }

    /// <summary>
    /// Fetches the callback JSON from the given URL and deserializes it with the shared serializer
    /// options. A non-success status throws before deserialization.
    /// </summary>
    private async Task<CallbackBlob> FetchCallbackBlob(string url)
    {
        var response = await _clientFactory.CreateClient(LogMessages.HttpClientName).GetAsync(url);

        response.EnsureSuccessStatusCode();

        return JsonSerializer.Deserialize<CallbackBlob>(await response.Content.ReadAsStringAsync(), _jsonOptions.Value);
    }

    /// <summary>
    /// Polls for the result of a queued operation. Each pass reads the stored result first and
    /// falls back to the blob URL only while the stored status is still the default. isPending returns
    /// true to keep waiting; callers pass IsPending. The last status read is returned even if it
    /// never settled, so callers must check it themselves.
    /// </summary>
    private async Task<(CallbackStatus Status, Details? Details, DateTime Updated)> PollCallback(string invoiceId, string? blobUrl, int delaySeconds, CancellationToken token, Func<CallbackStatus, Details?, bool> isPending, int timeoutSeconds, int maxAttempts)
    {
        var keepWaiting = true;
        var attempts = 0;
        var started = DateTime.UtcNow;
        CallbackStatus status = default;
        Details? details = null;
        var updated = DateTime.UtcNow;

        // attempts is incremented on every pass, including passes that only wait on a default
        // status. So maxAttempts caps the total number of reads.
        while (keepWaiting && attempts < maxAttempts)
        {
            attempts++;

            var result = await _dbContext.GetResultAsync(invoiceId, true);

            status = result.Item3;
            details = result.Item4;
            updated = DateTime.UtcNow;

            // The blob is consulted only when the stored result still has the default status and a
            // blob URL was supplied.
            if (status == default && !string.IsNullOrEmpty(blobUrl))
            {
                var blob = await FetchCallbackBlob(blobUrl);

                // The blob's status is mapped by name into CallbackStatus. A name with no matching
                // member throws.
                status = Enum.Parse<CallbackStatus>(blob.Status.ToString());

                // The dictionaries are copied into new instances. Error keys are parsed as
                // integers, so a non-numeric key throws.
                details = blob.Details == null ? null : new Details()
                {
                    Info = blob.Details?.Info != null ? new Dictionary<string, object>(blob.Details.Info) : null,
                    Files = blob.Details?.Files != null ? new Dictionary<string, string>(blob.Details.Files) : null,
                    KsefErrors = blob.Details?.KsefErrors != null ? new Dictionary<int, string>(blob.Details.KsefErrors.ToDictionary(x => int.Parse(x.Key), x => x.Value)) : null,
                    LinkErrors = blob.Details?.LinkErrors != null ? new Dictionary<int, string>(blob.Details.LinkErrors.ToDictionary(x => int.Parse(x.Key), x => x.Value)) : null
                };

                updated = blob.Updated.UtcDateTime;
            }
            else if (status == default)
            {
                // With no blob URL and no stored status yet, the loop waits and retries. isPending
                // is not consulted for the default status.
                await Task.Delay(TimeSpan.FromSeconds(delaySeconds), token);

                continue;
            }

            // This is checked before isPending, so a status read on the last attempt is returned
            // without one more wait.
            if (DateTime.UtcNow.Subtract(started).TotalSeconds >= timeoutSeconds || attempts >= maxAttempts)
                break;

            keepWaiting = isPending(status, details);

            if (keepWaiting)
            {
                await Task.Delay(TimeSpan.FromSeconds(delaySeconds), token);
            }
        }

        return (status, details, updated);
    }

    /// <summary>
    /// Handles a dropped file according to its sidecar status text. Only a confirmed acceptance
    /// returns true. A successful send, and every other path, returns false.
    /// </summary>
    private async Task<bool> OnChanged(string filePath)
    {
        try
        {
            // The status path is the dropped file's directory plus its base name with a suffix
            // appended.
            var statusPath = Path.Combine(Path.GetDirectoryName(filePath)!, string.Concat(Path.GetFileNameWithoutExtension(filePath), StringTable.Get(-8503617)));

            if (!File.Exists(statusPath))
            {
                // A missing status file is reported as a failure and nothing is sent.
                ReportFailure(filePath, StringTable.Get(-8503646));

                return false;
            }

            var statusText = File.ReadAllText(statusPath);

            if (string.IsNullOrEmpty(statusText))
            {
                ReportFailure(filePath, StringTable.Get(-8507013));
            }
            else if (statusText == StringTable.Get(-8507083))
            {
                // Group 1 of the file name match becomes the identifier. If the pattern does not
                // match, Groups[1].Value is an empty string.
                var match = Regex.Match(Path.GetFileNameWithoutExtension(filePath), LogMessages.DroppedFileNamePattern);

                var contents = File.ReadAllText(filePath);

                var client = CreateInvoiceClient(_credentials.CurrentValue);

                var serialInvoice = new InvoiceSend()
                {
                    Identifier = match.Groups[1].Value,
                    InvoiceXmlBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(contents))
                };

                var result = await client.SendAsync(serialInvoice);

                _logger.LogInformation($"Id acquired {result.Id} => {filePath}");

                // The status file is overwritten with a prefix, the assigned Id and the blob URL.
                // The next handled change on this file then takes the checking branch below.
                File.WriteAllText(statusPath, $"{StringTable.Get(-8503865)}{result.Id}{StringTable.Get(-8503861)}{result.BlobUrl}");
            }
            else if (statusText.StartsWith(StringTable.Get(-8503865)))
            {
                // The stored status is expected to split on '|' into at least three parts: the Id
                // at index 1 and the blob URL at index 2. Fewer parts throw, and the general catch
                // reports the failure.
                var parts = statusText.Split('|');

                var callback = await PollCallback(parts[1], parts[2], 5, _cancellationToken, IsPending, int.MaxValue, 1000);

                // KSeF errors come before link errors in the joined message.
                var ksefErrors = callback.Details?.KsefErrors?.Select(x => x.Value).ToArray() ?? new string[0];
                var linkErrors = callback.Details?.LinkErrors?.Select(x => x.Value).ToArray() ?? new string[0];

                var message = string.Join(StringTable.Get(-8506896), ksefErrors.Concat(linkErrors));

                if (string.IsNullOrEmpty(message))
                {
                    // When there are no errors, the message falls back to an Info entry and then
                    // to the details' string form.
                    message = callback.Details?.Info?.GetValueOrDefault(StringTable.Get(-8506888))?.ToString() ?? callback.Details?.ToString();
                }

                // Status InvoiceCheckStatus_Success alone is not enough. The Info state value must
                // also match before success is reported.
                if (callback.Status == CallbackStatus.InvoiceCheckStatus_Success)
                {
                    var state = callback.Details?.Info?.GetValueOrDefault(StringTable.Get(-8506980))?.ToString();

                    if (state == StringTable.Get(-8507007))
                    {
                        // Each reported value has a default string for when the corresponding Info
                        // entry is missing.
                        var first = callback.Details?.Info?.GetValueOrDefault(StringTable.Get(-8503539))?.ToString() ?? StringTable.Get(-8506960);
                        var second = callback.Details?.Info?.GetValueOrDefault(StringTable.Get(-8506961))?.ToString() ?? StringTable.Get(-8507320);

                        ReportSuccess(filePath, string.Concat(first, StringTable.Get(-8503861), second));

                        return true;
                    }

                    if (state == StringTable.Get(-8510875))
                    {
                        ReportFailure(filePath, string.Concat(StringTable.Get(-8507290), message));
                    }
                    else
                    {
                        ReportFailure(filePath, $"{StringTable.Get(-8507380)}{state}{StringTable.Get(-8507181)}{callback.Details}");
                    }
                }
                else if (callback.Status == CallbackStatus.InvoiceCheckStatus_Failed || callback.Status == CallbackStatus.InvoiceSend_Failed)
                {
                    ReportFailure(filePath, string.Concat(StringTable.Get(-8507194), message));
                }
                else
                {
                    // Any other status, including the default one left after polling gives up, is
                    // reported with the raw status and details.
                    ReportFailure(filePath, $"{StringTable.Get(-8507155)}{callback.Status}{StringTable.Get(-8507181)}{callback.Details}");
                }
            }
        }
        catch (ApiException apiException)
        {
            try
            {
                // The API error body is parsed as JSON, and its detail property is used as the
                // failure text.
                var apiError = JsonDocument.Parse(apiException.Response);

                ReportFailure(filePath, $"S OnChanged metoda skončila chybou. Následkem je, že se session neuzavře. {apiError.RootElement.GetProperty("detail").GetString()}");
            }
            catch
            {
                ReportFailure(filePath, $"S OnChanged metoda skončila chybou. Následkem je, že se session neuzavře. {apiException}");
            }
        }
        catch (Exception e)
        {
            ReportFailure(filePath, $"S OnChanged metoda skončila chybou. Následkem je, že se session neuzavře. {e}");
        }

        return false;
    }
}
