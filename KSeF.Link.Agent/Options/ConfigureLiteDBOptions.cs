/*
 * Gives every LiteDBOptions in the process one LiteDB database. Configure runs under a
 * database-wide lock. An options object that already has a database is left alone. Otherwise the
 * first call opens a database, from the supplied connection and mapper or from configuration
 * beside the executable, and keeps it in a static field that later calls reuse. Process exit or
 * application stop disposes that database and clears the field.
 */
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Implementation.LiteDB;
using KSeF.Link.Agent.Models;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Agent.Models.Options;
using LiteDB;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace KSeF.Link.Agent.Options;

public class ConfigureLiteDBOptions: IConfigureOptions<LiteDBOptions>
{
    private readonly ILogger<ConfigureLiteDBOptions> _logger;
    private readonly IConfiguration _configuration;
    private readonly IJobStoreContext _storeContext;
    private readonly IHostEnvironment _hostEnvironment;
    /// <summary>
    /// Wspólna baza na czas działania aplikacji.
    /// </summary>
    private static LiteDatabase? _databaseSingleton;
    /// <inheritdoc />
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "Via exit")]
    public ConfigureLiteDBOptions(ILogger<ConfigureLiteDBOptions> logger, IConfiguration configuration, IJobStoreContext storeContext, IHostEnvironment hostEnvironment, IHostApplicationLifetime lifetime)
    {
        _logger = logger;
        _configuration = configuration;
        _storeContext = storeContext;
        _hostEnvironment = hostEnvironment;
        // Both process exit and application stopped (after the schedulers' last writes) close the
        // database; the handler tolerates the second call because it clears the singleton.
        AppDomain.CurrentDomain.ProcessExit += CurrentDomainOnProcessExit;
        lifetime.ApplicationStopped.Register(CurrentDomainOnProcessExit);
    }
    /// <inheritdoc />
    public void Configure(LiteDBOptions options)
    {
        // Używam wielu zadań i agentów. Blokuje dostęp dla wszystkich agentów.

        using (ThreadSafeLocker.AcquireLock(null, LockType.Database))
        {
            _logger.LogDebug("LiteDBJobStore {SchedulerName} - ConfigureLiteDBOptions", _storeContext.SchedulerName);

            // Sprawdź czy baza została dodana
            if (options.Database == null)
            {
                // Only the first options object without a database opens one. The static field
                // makes every later call reuse it, even across instances of this class.
                if (_databaseSingleton == null)
                {
                    if (options.Connection == null)
                    {
                        // Budowa połącznia
                        var localPath = Path.Combine(Path.GetDirectoryName(Environment.ProcessPath)!, _configuration.GetValue<string>("Quartz:dataSource:DefaultLiteDB:ConnectionString", $"{_hostEnvironment.ApplicationName}.db")!);
                        var mapper = new LiteDBBsonMapper(_logger);
                        // Shared connection mode is used only when the Shared setting is true. A
                        // missing setting reads as false and gives Direct.
                        var connection = new ConnectionString
                        {
                            Filename = localPath,
                            Collation = new Collation("en-US"),
                            Connection = _configuration.GetValue<bool>("Quartz:dataSource:DefaultLiteDB:Shared") ? ConnectionType.Shared : ConnectionType.Direct
                        };
                        _logger.LogInformation("LiteDBJobStore {SchedulerName} - ConfigureLiteDBOptions - ConfigureLiteDB {Filename} {Collation} {Connection}", _storeContext.SchedulerName, connection.Filename, connection.Collation, connection.Connection);

                        // Dodaj nowe połączenie i mapowanie
                        options.Database = new LiteDatabase(connection, mapper);
                        _logger.LogDebug("LiteDBJobStore - ConfigureLiteDBOptions - End");
                    }
                    else
                    {
                        //Dodaj nowe połączenie i mapowanie
                        options.Database = new LiteDatabase(options.Connection, options.Mapper);
                    }
                    // Caching here covers both branches, so a database opened from a supplied
                    // Connection is shared as well.
                    _databaseSingleton = options.Database;
                }
                else
                {
                    options.Database = _databaseSingleton;
                }
            }
        }
    }

    private void CurrentDomainOnProcessExit(object? sender, EventArgs e)
    {
        if (_databaseSingleton != null)
        {
            _databaseSingleton.Dispose();
            // Clearing the field lets the second shutdown signal find null and skip disposal. It
            // also means a later Configure would open a new database.
            _databaseSingleton = null;
        }
    }

    /// <summary>
    /// Adapter so the ApplicationStopped callback, which takes no arguments, can reuse the event
    /// handler.
    /// </summary>
    private void CurrentDomainOnProcessExit() => CurrentDomainOnProcessExit(this, EventArgs.Empty);
}
