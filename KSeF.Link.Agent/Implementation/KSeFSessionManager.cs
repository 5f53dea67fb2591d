using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Common;
using KSeF.Link.KSeF;
using KSeF.Link.KSeF.Exceptions;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;

namespace KSeF.Link.Agent.Implementation;

/// <summary>
/// Application uses a KSeF token (an access key for KSeF).
/// 1. The token is submitted in an authentication process (#InitToken).
/// 2. In response to successfull authentication process App receives a session reference number.
/// 3. Status of the authentication process could be checked periodically (#GetSessionStatus).
///
/// Validate period of a session token is the period of life of a session.
/// When the session token is expired the application should start a new seesion (an authentication process).
///
/// The cache is used to store the service session token not only to improve performance but also to extend the life of a session.
/// </summary>
public class KSeFSessionManager : IKSeFSessionManager
{
    #region Constructors

    public KSeFSessionManager
    (
        ILogger<KSeFSessionManager> logger,
        IMemoryCache cache,
        ICredentials credentials,
        IKSeFClient ksefClient,
        IKSeFDocument ksefDocument,
        IKSeFLinkDbContext dbContext
    )
    {
        _logger = logger;
        _cache = cache;
        _credentials = credentials;
        _ksefClient = ksefClient;
        _ksefDocument = ksefDocument;
        _dbContext = dbContext;
    }

    #endregion

    #region Fields

    /// <summary>
    /// A critical section for the sessions creation.
    /// </summary>
    private static readonly SemaphoreSlim _sessionLock = new(1);
    private readonly ILogger<KSeFSessionManager> _logger;
    private readonly IMemoryCache _cache;
    private readonly ICredentials _credentials;
    private readonly IKSeFClient _ksefClient;
    private readonly IKSeFDocument _ksefDocument;
    private readonly IKSeFLinkDbContext _dbContext;

    #endregion

    #region Properties

    /// <summary>
    /// KSeF API client
    /// </summary>
    public IKSeFClient KsefClient => _ksefClient;

    #endregion

    #region Methods of KsefSessionManager

    public async Task<SessionResponse> GetSessionTokenAsync(Role role)
    {
        return await GetOrCreateSessionAsync(role, false);
    }

    public async Task<SessionResponse> DeleteSessionTokenAsync()
    {
        // The static semaphore is shared by every instance, so removal and deletion here cannot
        // interleave with a session being created in GetOrCreateSessionAsync.
        await _sessionLock.WaitAsync();

        try
        {
            // The cache entry goes first so that no caller is handed the old session while the
            // stored copy is being deleted.
            _cache.Remove
            (
                CommonConstants.CacheKeySessionToken
                (
                    _credentials.Ksef.Environment,
                    _credentials.Ksef.Identifier
                )
            );

            return await _dbContext.DeleteSessionAsync
            (
                _credentials.Ksef.Environment,
                _credentials.Ksef.Identifier
            );
        }
        finally
        {
            _sessionLock.Release();
        }
    }

    private async Task<SessionResponse> GetOrCreateSessionAsync(Role role, bool deleteFirst)
    {
        // Deletion takes and releases the same lock before the lock below is acquired; calling it
        // inside the lock would deadlock, since the semaphore allows one holder and is not
        // re-entrant.
        if (deleteFirst)
        {
            await DeleteSessionTokenAsync();
        }

        // synchronized access
        await _sessionLock.WaitAsync();

        try
        {
            // The factory runs only on a cache miss, so the stored session is read, or a new one
            // opened, at most once per key while the entry lives.
            return await _cache.GetOrCreateAsync
            (
                CommonConstants.CacheKeySessionToken
                (
                    _credentials.Ksef.Environment,
                    _credentials.Ksef.Identifier
                ),
                async entry =>
                {
                    _logger.LogInformation
                    (
                        $"Creating of a session for {_credentials.Ksef.Identifier} (role: {role} on {_credentials.Ksef.Environment})..."
                    );

                    // A session kept in the database is reused after a restart; a new
                    // authentication starts only when none is stored for this identifier and role.
                    SessionResponse? response = await _dbContext.GetSessionAsync
                    (
                        _credentials.Ksef.Environment,
                        _credentials.Ksef.Identifier,
                        role
                    );

                    if (response == null)
                    {
                        // When encryption is enabled, the same Encryption object builds the init
                        // request and is passed to InitTokenAsync, so both calls must receive it.
                        Encryption? encryption = KsefExtensions.UseEncryption ? _credentials.Ksef.NewEncryption() : null;

                        AuthChallengeResponse authChallengeResponse =
                            await _ksefClient.AuthorisationChallengeAsync(_credentials.Ksef.Identifier);
                        string request = _ksefDocument.GetInitTokenXml
                        (
                            authChallengeResponse,
                            _credentials.Ksef.AuthorisationToken.KsefLinkDecrypt(_credentials.Ksef.Environment),
                            _credentials.Ksef.Environment,
                            encryption
                        );

                        response = await _ksefClient.InitTokenAsync(request, encryption);

                        _logger.LogInformation($"\tSession {_credentials.Ksef.Identifier}, env {_credentials.Ksef.Environment}: {response}");

                        // wait ...
                        await Task.Delay(5 * 1000);

                        _logger.LogInformation($"\tSession ok!");
                    }

                    // The timestamp is refreshed on both paths, for a reused session as well as a
                    // new one, before it is stored.
                    response.LastUsed = DateTime.UtcNow;

                    return await _dbContext.StoreSessionAsync
                    (
                        _credentials.Ksef.Environment,
                        response
                    );
                }
            );
        }
        finally
        {
            _sessionLock.Release();
        }
    }

    #endregion
}
