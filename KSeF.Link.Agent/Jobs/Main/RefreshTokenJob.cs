/*
 * Exchanges the stored link bearer token for a new one by posting to the environment's refresh
 * endpoint, then writes the returned token back into the Credentials settings. The base address
 * comes from the RefreshTokenUrl setting or, failing that, from the token's "kid" claim. The old
 * token itself authenticates the request, and the result is stored through the writable options
 * rather than the read-only snapshot. Every exception is logged and swallowed, so a failed refresh
 * leaves the stored token as it was. DisallowConcurrentExecution stops Quartz running two
 * instances of this job key at once.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Reflection;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using Quartz;

using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Models;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Common.Models.Settings;
using KSeF.Link.Abstraction.Link;

namespace KSeF.Link.Agent.Jobs.Main;

/// <summary>
/// Úloha pro odeslání požadavku na obnovení tokenu.
/// </summary>
[DisallowConcurrentExecution]
public class RefreshTokenJob : BaseAgentJob, IAgentJob
{
    private readonly IOptionsSnapshot<Common.Models.Settings.Credentials> _settings;
    private readonly IWritableOptions<Common.Models.Settings.Credentials> _credentialsSettings;
    private readonly IConfiguration _configuration;

    /// <inheritdoc/>
    public RefreshTokenJob(ILogger<RefreshTokenJob> logger, IOptionsSnapshot<Common.Models.Settings.Credentials> settings, IWritableOptions<Common.Models.Settings.Credentials> credentialsSettings, IConfiguration configuration) : base(logger, null)
    {
        // The base job gets a null session manager, because this job reaches the refresh endpoint
        // over plain HTTP and never uses a session.
        _settings = settings;
        _credentialsSettings = credentialsSettings;
        _configuration = configuration;
    }

    /// <summary>
    /// Maps the token's "kid" claim to the service base address for that environment when the
    /// setting RefreshTokenUrl is not given; only these four values are recognised.
    /// </summary>
    private static (string Environment, string Value)[] entryPointRefreshToken =
    [
        ("environment-1", "https://environment-1.example/"),
        ("environment-2", "https://environment-2.example/"),
        ("environment-3", "https://environment-3.example/"),
        ("environment-4", "https://environment-4.example/")
    ];

    /// <inheritdoc/>
    public static string Name { get { return nameof(RefreshTokenJob); } }
    /// <inheritdoc/>
    public static string Group { get { return nameof(Jobs.Main); } }
    /// <inheritdoc/>
    public static JobKey Key { get { return new JobKey(Name, Group); } }
    /// <inheritdoc/>
    public static Type[] ParamTypes { get { return []; } }
    /// <inheritdoc/>
    public static string[] ParamNames { get { return []; } }
    /// <summary>
    /// Vytvoření a doplnění parametrů pro odesílání požadavku na obnovení tokenu.
    /// </summary>
    /// <param name="context"><see cref="KSeFLinkContext"/></param>
    /// <param name="values">Hodnoty parametrů - nepoužívá se</param>
    /// <returns><see cref="JobDataMap"/> s naplněnými parametry.</returns>
    public static JobDataMap Params(KSeFLinkContext context, params object[] values)
    {
        return GetParams(0, context, ParamTypes, ParamNames, values);
    }

    /// <summary>
    /// Okamžité vystavení nového tokenu.
    /// </summary>
    public async Task Execute(IJobExecutionContext context)
    {
        _logger.LogDebug($"{nameof(RefreshTokenJob)} starts.");

        try
        {
            // Without a Link section the job ends silently after the debug message.
            if (_settings?.Value?.Link != null)
            {
                // ReadJwtToken only parses the token and checks neither signature nor expiry; a
                // null or malformed token throws and is handled by the catch below.
                var token = new JwtSecurityTokenHandler().ReadJwtToken(_settings?.Value?.Link.Token);
                var kid = token.Claims
                        .Where(c => c.Type == "kid")
                        .Select(c => c.Value)
                        .FirstOrDefault();
                // Without the setting, a missing "kid" or an unknown value leaves envUrl null,
                // which leads to the warning branch and no request.
                var envUrl = _configuration[AgentConstants.Settings.RefreshTokenUrl] ?? entryPointRefreshToken
                        .Where(c => c.Environment == kid)
                        .Select(c => c.Value)
                        .FirstOrDefault();

                // The ?? falls back to the kid table only when the setting is null, so a
                // RefreshTokenUrl configured as an empty string is not replaced and leads to the
                // warning.
                if (!string.IsNullOrEmpty(envUrl))
                {
                    using var httpClient = new HttpClient();
                    {
                        httpClient.Timeout = TimeSpan.FromMinutes(1);
                        // The relative path "auth/refresh" resolves against this address by URI
                        // rules: a base of host/api/ gives host/api/auth/refresh, while host/api
                        // without the trailing slash gives host/auth/refresh.
                        httpClient.BaseAddress = new Uri(envUrl);

                        string userAgent = Assembly.GetEntryAssembly().GetName().Name;
                        var version = Assembly.GetEntryAssembly().GetName().Version;
                        httpClient.DefaultRequestHeaders.UserAgent.ParseAdd($"{userAgent}/{version}");
                        // The token being replaced is itself the credential for the refresh call.
                        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(@"bearer", _settings?.Value?.Link.Token);

                        var response = await httpClient.PostAsync("auth/refresh", null);

                        // A non-success status throws here, so the settings are not touched after
                        // a failed response.
                        response.EnsureSuccessStatusCode();

                        var refreshToken = await response.Content.ReadFromJsonAsync<RefreshToken>();

                        _logger.LogInformation("Refresh token successfull");

                        // The lambda changes only Link.Token and does nothing when the stored
                        // settings have no Link section.
                        _credentialsSettings?.Update(settings =>
                        {
                            if (settings?.Link != null)
                            {
                                settings.Link.Token = refreshToken?.Token;
                            }
                        });
                    }
                }
                else
                {
                    // kid is concatenated as empty text when the token has no such claim.
                    _logger.LogWarning("Nepovedlo se mapovat environment " + kid);
                }
            }
        }
        catch (Exception ex)
        {
            // Nothing is rethrown, so the scheduler sees a normal completion even when the refresh
            // failed.
            _logger.LogError(ex, "Refresh token Error");
        }
    }
}
