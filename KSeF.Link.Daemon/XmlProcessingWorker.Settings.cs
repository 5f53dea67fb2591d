using System.Globalization;
using KSeF.Link.Agent;
using KSeF.Link.ApiClient;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.Common.Models.Settings;
using Microsoft.Extensions.Logging;
using File = System.IO.File;

public sealed partial class XmlProcessingWorker
{
    /// <summary>
    /// The settings last applied, with their folders filled in.
    /// </summary>
    private KSeF.Link.Daemon.Models.Responses.XmlProcessor _folders = new();

    /// <summary>
    /// Applies the XML processor settings: fills the folders left unset with the defaults under the
    /// daemon's data folder (the ones GetXmlProcessorHandler reports) on the settings instance
    /// itself, creates the folders, and starts or stops the drop-folder watcher with the send timer
    /// (SendEnabled) and the retrieve timer (RetrieveEnabled, every RetrieveFrequency). Every write
    /// of the settings file calls it again, so a watcher or timer is replaced only when its own
    /// settings changed.
    /// </summary>
    private void ApplySettings(KSeF.Link.Daemon.Models.Responses.XmlProcessor settings)
    {
        lock (_fileOperationLock)
        {
            if (_exited)
                return;

            try
            {
                settings.DropPath ??= Path.Combine(AppDataPaths.GetAppEnvironmentPath(), DaemonFolders.ROOT, DaemonFolders.DROP);
                settings.ProcessingPath ??= Path.Combine(AppDataPaths.GetAppEnvironmentPath(), DaemonFolders.ROOT, DaemonFolders.PROCESSING);
                settings.SentPath ??= Path.Combine(AppDataPaths.GetAppEnvironmentPath(), DaemonFolders.ROOT, DaemonFolders.SENT);
                settings.ErrorPath ??= Path.Combine(AppDataPaths.GetAppEnvironmentPath(), DaemonFolders.ROOT, DaemonFolders.ERROR);
                settings.RetrievePath ??= Path.Combine(AppDataPaths.GetAppEnvironmentPath(), DaemonFolders.ROOT, DaemonFolders.RETRIEVE);

                foreach (var folder in new[] { settings.DropPath, settings.ProcessingPath, settings.SentPath, settings.ErrorPath, settings.RetrievePath })
                {
                    Directory.CreateDirectory(folder);
                }

                _folders = settings;

                if (!settings.SendEnabled)
                {
                    StopSending();
                }
                else
                {
                    if (_watcher?.Path != settings.DropPath)
                    {
                        _watcher?.Dispose();

                        // A file moved into the drop folder is reported as created or renamed.
                        _watcher = new FileSystemWatcher(settings.DropPath, "*.xml");
                        _watcher.Created += (_, e) => TakeToProcessing(e.FullPath);
                        _watcher.Renamed += (_, e) => TakeToProcessing(e.FullPath);
                        _watcher.EnableRaisingEvents = true;

                        // Files dropped while nothing watched, and those still in processing, go now.
                        SendDropped();
                    }

                    if (_backgroundSender == null)
                    {
                        _backgroundSender = new System.Timers.Timer(SendingPollingMilliseconds);
                        _backgroundSender.Elapsed += (_, _) => SendDropped();
                        _backgroundSender.Start();
                    }
                }

                if (!settings.RetrieveEnabled)
                {
                    _backgroundRetriever?.Dispose();
                    _backgroundRetriever = null;
                }
                else if (_backgroundRetriever?.Interval != settings.RetrieveFrequency.TotalMilliseconds)
                {
                    _backgroundRetriever?.Dispose();
                    _backgroundRetriever = new System.Timers.Timer(settings.RetrieveFrequency.TotalMilliseconds);
                    _backgroundRetriever.Elapsed += (_, _) => Retrieve();
                    _backgroundRetriever.Start();
                }

                _logger.LogInformation($"XmlProcessor: sending {(settings.SendEnabled ? "on" : "off")} ({settings.DropPath}), retrieval {(settings.RetrieveEnabled ? $"every {settings.RetrieveFrequency}" : "off")} ({settings.RetrievePath})");
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"{nameof(ApplySettings)}({settings.DropPath}, {settings.RetrievePath})");
            }
        }
    }

    public override Task StopAsync(CancellationToken cancellationToken)
    {
        lock (_fileOperationLock)
        {
            _exited = true;

            StopSending();

            _backgroundRetriever?.Dispose();
            _backgroundRetriever = null;
        }

        return base.StopAsync(cancellationToken);
    }

    private void StopSending()
    {
        _watcher?.Dispose();
        _watcher = null;

        _backgroundSender?.Dispose();
        _backgroundSender = null;
    }

    /// <summary>
    /// The status file beside an XML, the one OnChanged reads.
    /// </summary>
    private static string StatusPath(string filePath)
        => Path.Combine(Path.GetDirectoryName(filePath)!, string.Concat(Path.GetFileNameWithoutExtension(filePath), StringTable.Get(-8503617)));

    /// <summary>
    /// Moves a dropped XML into the processing folder, its status file (the "send me" marker)
    /// written first, then starts sending. A file still being written, or one whose name is still
    /// in processing, stays in the drop folder for the next pass of the send timer.
    /// </summary>
    private void TakeToProcessing(string droppedPath)
    {
        try
        {
            lock (_fileOperationLock)
            {
                if (_exited || !File.Exists(droppedPath))
                    return;

                var filePath = Path.Combine(_folders.ProcessingPath, Path.GetFileName(droppedPath));

                if (File.Exists(filePath))
                {
                    _logger.LogWarning($"{droppedPath} waits: {filePath} is still processing");

                    return;
                }

                File.WriteAllText(StatusPath(filePath), StringTable.Get(-8507083));

                try
                {
                    File.Move(droppedPath, filePath);
                }
                catch
                {
                    File.Delete(StatusPath(filePath));

                    throw;
                }

                _logger.LogInformation($"{droppedPath} => {filePath}");
            }

            StartSending();
        }
        catch (Exception e)
        {
            _logger.LogWarning($"{nameof(TakeToProcessing)}({droppedPath}): {e.Message}");
        }
    }

    /// <summary>
    /// The send timer: takes what lies in the drop folder, then sends what is in processing.
    /// </summary>
    private void SendDropped()
    {
        try
        {
            foreach (var droppedPath in Directory.GetFiles(_folders.DropPath, "*.xml"))
            {
                TakeToProcessing(droppedPath);
            }

            StartSending();
        }
        catch (Exception e)
        {
            _logger.LogError(e, nameof(SendDropped));
        }
    }

    /// <summary>
    /// Starts one sending pass unless one runs. The pass ends only when, under the same lock that
    /// TakeToProcessing moves files under, it finds nothing new in processing; so a file taken
    /// meanwhile is either seen by the running pass or starts a new one.
    /// </summary>
    private void StartSending()
    {
        lock (_fileOperationLock)
        {
            if (_isBusy || _exited)
                return;

            _isBusy = true;
        }

        _ = Task.Run(SendProcessingAsync);
    }

    /// <summary>
    /// Drives each XML in processing through OnChanged: the first step sends it (its status file
    /// then holds the pending Id and blob URL), the second polls its result and moves it to sent or
    /// error. A file found pending (after a restart) is polled at once.
    /// </summary>
    private async Task SendProcessingAsync()
    {
        var done = new HashSet<string>();

        try
        {
            while (true)
            {
                string[] files;

                lock (_fileOperationLock)
                {
                    files = _exited || _cancellationToken.IsCancellationRequested
                        ? []
                        : Directory.GetFiles(_folders.ProcessingPath, "*.xml").Where(done.Add).ToArray();

                    if (files.Length == 0)
                    {
                        _isBusy = false;

                        return;
                    }
                }

                foreach (var filePath in files)
                {
                    try
                    {
                        for (var step = 0; step < 2 && File.Exists(filePath) && !_cancellationToken.IsCancellationRequested; step++)
                        {
                            await OnChanged(filePath);
                        }

                        // A name that left processing may be dropped again.
                        if (!File.Exists(filePath))
                        {
                            done.Remove(filePath);
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, $"OnChanged({filePath})");
                    }
                }
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, nameof(SendProcessingAsync));

            lock (_fileOperationLock)
            {
                _isBusy = false;
            }
        }
    }

    /// <summary>
    /// The retrieve timer: one retrieval at a time, for each KSeF identifier in the settings.
    /// </summary>
    private void Retrieve()
    {
        if (!Monitor.TryEnter(_incrementalRetrieve))
            return;

        try
        {
            foreach (var cred in _credentials.CurrentValue.KSeF.ToArray())
            {
                if (_exited || _cancellationToken.IsCancellationRequested)
                    break;

                RetrieveAsync(cred).GetAwaiter().GetResult();
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, nameof(Retrieve));
        }
        finally
        {
            Monitor.Exit(_incrementalRetrieve);
        }
    }

    private void ReportSuccess(string filePath, string message)
    {
        _logger.LogInformation($"{filePath} sent: {message}");

        MoveWithStatus(filePath, _folders.SentPath, message);
    }

    private void ReportFailure(string filePath, string message)
    {
        _logger.LogWarning($"{filePath} failed: {message}");

        MoveWithStatus(filePath, _folders.ErrorPath, message);
    }

    /// <summary>
    /// Writes the message into the XML's status file and moves both into the folder, replacing a
    /// file of the same name there.
    /// </summary>
    private void MoveWithStatus(string filePath, string folder, string message)
    {
        lock (_fileOperationLock)
        {
            var statusPath = StatusPath(filePath);

            Directory.CreateDirectory(folder);

            File.WriteAllText(statusPath, message);

            File.Move(statusPath, Path.Combine(folder, Path.GetFileName(statusPath)), true);

            if (File.Exists(filePath))
            {
                File.Move(filePath, Path.Combine(folder, Path.GetFileName(filePath)), true);
            }
        }
    }

    /// <summary>
    /// True while the result may still change: Unknown and every Created, Queued and Processing
    /// stage (the last digit 0, 1 or 2), and InvoiceSend_Success, after which the chained status
    /// check reports under the same result Id.
    /// </summary>
    private static bool IsPending(CallbackStatus status, Details? details)
        => (int)status % 10 <= 2 || status == CallbackStatus.InvoiceSend_Success;

    /// <summary>
    /// The value followed by its modulo 11 check digit, computed over the value's digits with the
    /// NIP weights (a remainder of 10 gives 0).
    /// </summary>
    private static string Modulo11(string value)
    {
        int[] weights = [6, 5, 7, 2, 3, 4, 5, 6, 7];

        var sum = value.Where(char.IsAsciiDigit).Select((d, i) => (d - '0') * weights[i % weights.Length]).Sum();

        return string.Concat(value, (sum % 11 % 10).ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// The Link REST API client, addressed at the Link service that issued the Link token (its
    /// LinkIssuer claim).
    /// </summary>
    private InvoiceClient CreateInvoiceClient(Credentials credentials)
        => new InvoiceClient(credentials.Link.GetLinkDetails().Via, _clientFactory.CreateClient(LogMessages.HttpClientName));
}
