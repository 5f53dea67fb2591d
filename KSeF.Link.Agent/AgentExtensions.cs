using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Invoice;
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Messages;
using KSeF.Link.Abstraction.Link.Messages.KSeF;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Abstraction.Jobs;
using KSeF.Link.Agent.Implementation;
using KSeF.Link.Agent.Implementation.LiteDB;
using KSeF.Link.Agent.Jobs.Invoice;
using KSeF.Link.Agent.Jobs.Main;
using KSeF.Link.Agent.Models;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Common;
using KSeF.Link.Common.Implementation;
using KSeF.Link.Common.Models.Callback;
using KSeF.Link.Common.Models.Settings;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Http;
using Polly;
using Polly.Extensions.Http;
using Quartz;
using Quartz.Spi;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using KSeF.Link.Agent.Jobs.All;
using KSeF.Link.Agent.Exceptions;
using KSeF.Link.Agent.Options;
using Microsoft.Extensions.Options;
using Rebus.Transport.InMem;
using ICredentials = KSeF.Link.Abstraction.Link.ICredentials;

namespace KSeF.Link.Agent;

/// <summary>
/// Provides extension methods for automating KSeF.Link communication via agent.
/// </summary>
public static partial class AgentExtensions
{
    /// <summary>
    /// Delays in seconds, indexed by the job's retry count: retry 0 waits 10 s and retry 9 waits
    /// 7200 s. Once the count reaches the table length (10), NextRetrySeconds returns null and no
    /// further retry is scheduled.
    /// </summary>
    private static int[] _retryDelayTable = new[] { 10, 30, 60, 150, 300, 900, 1800, 3600, 5400, 7200 };
    /// <summary>
    /// Starts at int.MaxValue and is decremented for each retry trigger, so every later retry gets
    /// a lower Quartz priority than earlier ones. It is shared across all jobs and changed only
    /// through Interlocked.
    /// </summary>
    private static int _jobPriorityCounter = int.MaxValue;

    #region public methods

    /// <summary>
    /// Extension method to add KSeF.Link.Agent functionality.
    /// </summary>
    /// <param name="services"></param>
    /// <param name="configuration"></param>
    public static void AddKSeFLinkAgent(
        this IServiceCollection services, IConfiguration configuration
    )
    {
        //configurationService
        services.ConfigureOptions<Options.ConfigureQuartzOptions>();
        services.ConfigureOptions<Options.ConfigureLiteDBOptions>();
        services.ConfigureOptions<Options.ConfigureJsonSerializerOptions>();

        //configure settings
        services.ConfigureWritable<Credentials>(CommonConstants.KsefLink_CredentialStoragePath, configuration);
        services.ConfigureWritable<Webhooks>(CommonConstants.KsefLink_WebhookStoragePath, configuration);

        // Binds the same sections registered as writable above, so the options monitor sees values
        // written back at runtime.
        services.AddOptions<Credentials>().BindConfiguration(CommonConstants.KsefLink_CredentialStoragePath);
        services.AddOptions<Webhooks>().BindConfiguration(CommonConstants.KsefLink_WebhookStoragePath);

        //caching
        services.AddMemoryCache();

        //add dependencies
        services.AddSingleton<IValidators, Validators>();
        // Set up front with the pair the callback client sets, so unwrapping works before any client exists.
        services.AddSingleton<IPayload>(_ => new KSeFLinkPayload().KsefLinkAes(KSeFEnvironment.Demo));

        services.AddSingleton<IKSeFLinkDbContext, KSeFLinkDbContext>();
        // The session manager lives in each identifier's host (KSeFLinkJobScope), beside its KSeF client.
        services.AddSingleton<IKSeFLinkCredentialManager, KSeFLinkCredentialManager>();

        //bus: one in-memory network that the integration side can reach, the Link part of the credentials
        services.AddSingleton<InMemNetwork>();
        services.AddSingleton<ConfigureRebusConfigurer>();
        services.AddSingleton<ICredentials>(sp => new KSeFCredentials
        {
            Link = sp.GetRequiredService<IOptionsMonitor<Credentials>>().CurrentValue.Link
        });

        services.AddSingleton<IJobStore, LiteDBJobStore>();
        // The root scheduler's store context; the database file is the LiteDB options' one.
        services.AddSingleton<IJobStoreContext>(new LiteDBJobStoreContext(AgentConstants.RootSchedulerName));

        // Quartz logs through a static provider, which would keep an earlier (disposed) host's
        // logger factory; it is set to this host's before the scheduler factory is built, whose
        // first need is the type load helper.
        services.AddSingleton<ITypeLoadHelper>(sp =>
        {
            Quartz.Logging.LogContext.SetCurrentLogProvider(sp.GetRequiredService<Microsoft.Extensions.Logging.ILoggerFactory>());
            return new TypeLoadHelper();
        });

        //add quartz job scheduling
        // The root scheduler holds the Link-wide jobs; KSeF jobs run on each identifier's scheduler.
        services.AddQuartz(q =>
        {
            q.SchedulerName = AgentConstants.RootSchedulerName;

            q.AddJob<HeartbeatJob>(ConfigureJob<HeartbeatJob>);
            q.AddJob<RefreshTokenJob>(ConfigureJob<RefreshTokenJob>);
            q.AddJob<LinkBackgroundJob>(ConfigureJob<LinkBackgroundJob>);
            ScheduleEvery<HeartbeatJob>(q, configuration, AgentConstants.Settings.HeartbeatIntervalSeconds, 300);
            ScheduleEvery<RefreshTokenJob>(q, configuration, AgentConstants.Settings.RefreshTokenIntervalSeconds, 86400);
            ScheduleEvery<LinkBackgroundJob>(q, configuration, AgentConstants.Settings.LinkBackgroundIntervalSeconds, 86400);
        });

        // On shutdown the host waits for running jobs to finish instead of interrupting them.
        services.AddQuartzHostedService(q => q.WaitForJobsToComplete = true);

        static IAsyncPolicy<HttpResponseMessage> GetRetryPolicy()
        {
            // Handles 5xx, 408 and network failures, plus 429. It retries up to 6 times with
            // delays of 2, 4, 8, 16, 32 and 64 s, about 126 s in total.
            return HttpPolicyExtensions
                .HandleTransientHttpError()
                .OrResult(msg => msg.StatusCode == HttpStatusCode.TooManyRequests)
                .WaitAndRetryAsync(6, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)));
        }

        static IAsyncPolicy<HttpResponseMessage> GetCircuitBreakerPolicy()
        {
            // Opens after 5 consecutive transient failures and stays open for 30 s. Because it is
            // added after the retry handler, each retry attempt counts toward the break.
            return HttpPolicyExtensions.HandleTransientHttpError().CircuitBreakerAsync(5, TimeSpan.FromSeconds(30));
        }

        //add agent
        services.AddHttpClient<IKSeFLinkCallbackClient, KSeFLinkCallbackClient>((_, client) =>
        {
            //set base address for client
            client.BaseAddress = new Uri(configuration[AgentConstants.Settings.CallbackUrl] ?? KSeFLinkCallbackClient.CallbackUrl);
        })
        .SetHandlerLifetime(Timeout.InfiniteTimeSpan)
        .ConfigurePrimaryHttpMessageHandler(_ =>
            new HttpClientHandler()
        ).AddPolicyHandler(GetRetryPolicy())
        .AddPolicyHandler(GetCircuitBreakerPolicy());
        services.AddHostedService<KSeFLinkAgentService>();
    }

    /// <summary>
    /// Get ksef link context, based on identifier.
    /// </summary>
    /// <param name="message"></param>
    /// <param name="queueName"></param>
    /// <returns></returns>
    public static KSeFLinkContext GetKSeFLinkContext(
        this MessageBase message, string queueName
    )
    {
        return new KSeFLinkContext()
        {
            SN = message.SN,
            Id = message.Id,
            NS = message.NS,
            Secret = message.Secret,
            Identifier = message.Identifier,
            QueueName = queueName
        };
    }

    /// <summary>
    /// Get new invoice query context.
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public static InvoiceQueryContext GetInvoiceQueryContext(
        this InvoiceQueryMessage message
    )
    {
        return new InvoiceQueryContext
        {
            Query = message.Query,
            ParamsDetail = message.Query == InvoiceQuery.Detail ? (InvoiceQueryParamsDetail)message.Params : null,
            ParamsIncremental = message.Query == InvoiceQuery.Incremental ? (InvoiceQueryParamsIncremental)message.Params : null,
            ParamsRange = message.Query == InvoiceQuery.Range ? (InvoiceQueryParamsRange)message.Params : null,
            PageContext = new InvoiceQueryPageContext
            {
                Page = null,
                PageCount = null,
                PageSkip = message.Params.PageSkip,
                PageSize = message.Params.PageSize,
                PageLimit = message.Params.PageLimit,
                PageResults = []
            }
        };
    }

    /// <summary>
    /// Get new credential grant context.
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public static CredentialGrantContext GetCredentialGrantContext(
        this CredentialGrantMessage message
    )
    {
        return new CredentialGrantContext
        {
            Permission = message.Permission,
            Params = message.Params
        };
    }

    /// <summary>
    /// Get new credential revoke context.
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public static CredentialRevokeContext GetCredentialRevokeContext(
        this CredentialRevokeMessage message
    )
    {
        return new CredentialRevokeContext
        {
            Permission = message.Permission,
            Params = message.Params
        };
    }

    /// <summary>
    /// Get new credential query context.
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public static CredentialQueryContext GetCredentialQueryContext(
        this CredentialQueryMessage message
    )
    {
        return new CredentialQueryContext
        {
            Permission = message.Permission,
            Params = message.Params
        };
    }

    #endregion
    #region KSeF api

    public static Encryption NewEncryption(this KsefCredential credential)
    {
        var guid = Guid.NewGuid().ToString();
        var iv = CommonConstants.KsefLink_GetAesIV(
            credential.Identifier, credential.Key, guid, credential.Environment
        );
        var key = CommonConstants.KsefLink_GetAesKey(
            credential.Identifier, credential.Key, guid, credential.Environment
        );
        return new Encryption
        {
            IV = Convert.ToBase64String(iv),
            Key = Convert.ToBase64String(key)
        };
    }

    /// <summary>
    /// Is local environment result.
    /// </summary>
    /// <param name="token"></param>
    /// <returns></returns>
    public static bool IsLocalResult(this string? token)
    {
        // Character 11 encodes the environment, as it does in GetLinkDetails. The length check
        // keeps the index in range.
        return !string.IsNullOrEmpty(token) && token.Length > 12 && token[11] == 'a';
    }

    /// <summary>
    /// Get link initialization details.
    /// </summary>
    /// <param name="credential"></param>
    /// <returns></returns>
    public static LinkDetails GetLinkDetails(
        this LinkCredential credential
    )
    {
        if (string.IsNullOrEmpty(credential.Token))
        {
            throw new ArgumentNullException(
                nameof(credential), "Token cannot be null"
            );
        }
        var jwt = new JwtSecurityTokenHandler();
        if (!jwt.CanReadToken(credential.Token))
        {
            throw new ArgumentNullException(
                nameof(credential), "Invalid link token"
            );
        }
        // ToDictionary throws if the token repeats a claim type. Any missing claim below makes the
        // indexer throw KeyNotFoundException.
        var claims = jwt.ReadJwtToken(credential.Token).Claims.ToDictionary(
            k => k.Type, v => v.Value
        );
        var identifier = claims["LinkIdentifier"];
        var result = "-";
        // Throws IndexOutOfRangeException when the identifier is shorter than 12 characters. Any
        // character other than 'a' or 'b' leaves the result as "-".
        switch (identifier[11])
        {
            case 'a':
                result = "local";
                break;
            case 'b':
                result = "testdemo";
                break;
        }
        return new LinkDetails
        (
            SN: claims["LinkSerialNumber"],
            Env: claims["LinkEnvironment"],
            Via: claims["LinkIssuer"],
            Id: identifier,
            NS: credential.NS,
            Secret: credential.Secret,
            AesIV: claims["LinkAesIV"],
            AesKey: claims["LinkAesKey"],
            Result: result
        );
    }

    #endregion
    #region job helpers

    /// <summary>
    /// Get job data param.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="context"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static T Param<T>(this IJobExecutionContext context, string key)
    {
        // Throws InvalidCastException when the stored value is not a T. A missing key yields null,
        // which fails the cast for non-nullable value types.
        return (T)context.MergedJobDataMap.Get(key);
    }

    /// <summary>
    /// Get next retry offest.
    /// </summary>
    /// <param name="retryCount"></param>
    /// <returns></returns>
    public static int? NextRetrySeconds(int retryCount)
    {
        int? delta = null;
        // Negative or too-large retry counts yield null, meaning no further retry.
        if (retryCount >= 0 && retryCount < _retryDelayTable.Length)
        {
            delta = _retryDelayTable[retryCount];
        }
        return delta;
    }

    /// <summary>
    /// Schedule job retry corresponding to the re-fire counter: _retryDelayTable[retryCount] seconds, 
    /// or not at all when the MaxRefireCount has been reached.
    /// </summary>
    public static Exception? ScheduleRetry(this Exception exception, IJobExecutionContext context, out int? delta)
    {
        try
        {
            // A missing or non-numeric retry count throws here and is handled by the catch below.
            var retryCount = Convert.ToInt32(
                context.MergedJobDataMap[KSeFLinkContextKeys.RetryCount]
            );
            //prepare next retry
            delta = NextRetrySeconds(retryCount);
            if (exception is RetryException retry)
            {
                //use timeout from exception
                if (retry.RetrySeconds.HasValue)
                {
                    // An explicit delay from RetryException overrides the table, even after the
                    // table is used up, so such retries have no upper bound.
                    delta = retry.RetrySeconds.Value;
                }
            }
            if (delta.HasValue) //retry later
            {
                // The clone keeps the current trigger's data unchanged. The new trigger carries
                // the incremented count and the identity of the trigger that failed.
                var map = (JobDataMap)context.MergedJobDataMap.Clone();
                map[KSeFLinkContextKeys.RetryCount] = ++retryCount;
                map.Put(KSeFLinkContextKeys.Retry_TriggerName, context.Trigger.Key.Name);
                map.Put(KSeFLinkContextKeys.Retry_TriggerGroup, context.Trigger.Key.Group);
                // Invariant culture keeps the stored fire time parseable whatever the host locale
                // is.
                map.Put(KSeFLinkContextKeys.Retry_TriggerFireTimeUtc, Convert.ToString(
                    context.FireTimeUtc, System.Globalization.CultureInfo.InvariantCulture
                ));
                var trigger = TriggerBuilder.Create()
                              .ForJob(context.JobDetail)
                              .WithIdentity(Guid.NewGuid().ToString(), context.Scheduler.SchedulerName)
                              .WithPriority(Interlocked.Decrement(ref _jobPriorityCounter))
                              .StartAt(DateTimeOffset.UtcNow.AddSeconds(delta.Value))
                              .UsingJobData(map).Build();
                // Waited for, so a scheduling failure reaches the catch.
                context.Scheduler.ScheduleJob(trigger).GetAwaiter().GetResult();
                // refireImmediately is false because the retry is handled by the new trigger
                // rather than by Quartz refiring the job.
                return new JobExecutionException(exception, refireImmediately: false);
            }
        }
        catch
        {
            //do not retry!
            delta = null;
            // Without a retry count, the original exception is passed back only while RefireCount
            // is below the table length. After that the method returns null and the failure is
            // dropped.
            if (context.RefireCount < _retryDelayTable.Length)
            {
                return exception;
            }
        }
        // Also reached when the retry table is exhausted and no custom delay was given, so the job
        // is not retried.
        return null;
    }

    #endregion
}
