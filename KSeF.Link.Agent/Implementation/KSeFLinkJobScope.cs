using Microsoft.Extensions.DependencyInjection;
using KSeF.Link.Agent.Abstraction;
using Microsoft.Extensions.Configuration;
using KSeF.Link.Agent.Jobs;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Polly;
using Microsoft.Extensions.Caching.Memory;
using KSeF.Link.Agent.Models.Options;
using KSeF.Link.Abstraction;
using Rebus.Config;
using Rebus.Routing.TransportMessages;
using Rebus.ServiceProvider;
using Rebus.Serialization.Json;
using Quartz;
using Quartz.Spi;
using KSeF.Link.Agent.Jobs.All;
using KSeF.Link.Agent.Jobs.Credential;
using KSeF.Link.Agent.Jobs.Invoice;
using KSeF.Link.Agent.Jobs.Other;
using KSeF.Link.Agent.Jobs.Payment;
using KSeF.Link.Agent.Exceptions;
using KSeF.Link.KSeF;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.Link.Models;
using Exceptionless;
using KSeF.Link.Abstraction.Link;

namespace KSeF.Link.Agent.Implementation
{
    public class KSeFLinkJobScope : IDisposable
    {
        private readonly IHost host;
        private readonly CancellationTokenSource stopping;
        private readonly Task running;

        public KSeFLinkJobScope(IServiceProvider provider, IHostApplicationLifetime lifetime, IConfiguration configuration, KsefCredential credential, LinkCredential linkCredential)
        {
            host = CreateHost(provider, configuration, credential, linkCredential);
            // The task from RunAsync is not awaited, so the constructor returns while the host
            // keeps running until the application begins to stop or the scope is disposed.
            stopping = CancellationTokenSource.CreateLinkedTokenSource(lifetime.ApplicationStopping);
            running = host.RunAsync(stopping.Token);
        }

        public void Dispose()
        {
            // Stopping shuts the scheduler down, which takes it out of the shared repository;
            // RunAsync then disposes the host.
            stopping.Cancel();
            running.GetAwaiter().GetResult();
        }

        private IHost CreateHost(IServiceProvider sourceServiceProvider, IConfiguration configuration, KsefCredential credential, LinkCredential linkCredential)
        {
            // Each credential gets its own host with its own container, reading the root's
            // settings. The database context, payload, callback client and result publisher are
            // the root's, handed on; the KSeF client, session manager and scheduler are its own.
            return Host.CreateDefaultBuilder()
                .ConfigureAppConfiguration(c => c.AddConfiguration(configuration))
                .ConfigureServices(services =>
                {
                    // The root's logger factory: Quartz keeps the last one in a static, which must
                    // outlive this host.
                    services.AddSingleton<ILoggerFactory>(sourceServiceProvider.GetRequiredService<ILoggerFactory>());
                    services.AddSingleton<IKSeFLinkDbContext>(sourceServiceProvider.GetRequiredService<IKSeFLinkDbContext>());
                    services.AddSingleton<IPayload>(sourceServiceProvider.GetRequiredService<IPayload>());
                    // Root services of any lifetime come from a root scope that lives as long as
                    // the child's scope (one per job run).
                    services.AddScoped(_ => sourceServiceProvider.CreateScope());
                    services.AddScoped(sp => sp.GetRequiredService<IServiceScope>().ServiceProvider.GetRequiredService<IKSeFLinkCallbackClient>());
                    services.AddScoped(sp => sp.GetRequiredService<IServiceScope>().ServiceProvider.GetRequiredService<IKSeFLinkResultPublisher>());

                    services.AddSingleton<ICredentials>(new KSeFCredentials { Ksef = credential, Link = linkCredential });
                    services.AddKSeFClient(credential.Environment);
                    services.ConfigureOptions<Options.ConfigureJsonSerializerOptions>();

                    // Entries of this cache carry no size, so the cache has no size limit.
                    services.AddMemoryCache();
                    services.AddSingleton<IKSeFSessionManager, KSeFSessionManager>();

                    // The root's scheduler repository, so the root's scheduler factory finds this
                    // scheduler by the identifier.
                    services.AddSingleton(sourceServiceProvider.GetRequiredService<ISchedulerRepository>());
                    services.AddQuartz(o =>
                    {
                        o.SchedulerName = credential.Identifier;
                        o.AddJob<CallbackJob>(AgentExtensions.ConfigureJob<CallbackJob>);
                        // The KSeF jobs the handlers and the jobs themselves trigger by key.
                        o.AddJob<SendJob>(AgentExtensions.ConfigureJob<SendJob>);
                        o.AddJob<CheckStatusJob>(AgentExtensions.ConfigureJob<CheckStatusJob>);
                        o.AddJob<GetJob>(AgentExtensions.ConfigureJob<GetJob>);
                        o.AddJob<VisibilityJob>(AgentExtensions.ConfigureJob<VisibilityJob>);
                        o.AddJob<QueryStartJob>(AgentExtensions.ConfigureJob<QueryStartJob>);
                        o.AddJob<QueryGetPageJob>(AgentExtensions.ConfigureJob<QueryGetPageJob>);
                        o.AddJob<QueryDoneJob>(AgentExtensions.ConfigureJob<QueryDoneJob>);
                        o.AddJob<GrantJob>(AgentExtensions.ConfigureJob<GrantJob>);
                        o.AddJob<RevokeJob>(AgentExtensions.ConfigureJob<RevokeJob>);
                        o.AddJob<QueryJob>(AgentExtensions.ConfigureJob<QueryJob>);
                        o.AddJob<StatusJob>(AgentExtensions.ConfigureJob<StatusJob>);
                        o.AddJob<IdentifierRequestJob>(AgentExtensions.ConfigureJob<IdentifierRequestJob>);
                        o.AddJob<GetReferenceNumbersJob>(AgentExtensions.ConfigureJob<GetReferenceNumbersJob>);
                        o.AddJob<InternalIdJob>(AgentExtensions.ConfigureJob<InternalIdJob>);
                        o.AddJob<UPOJob>(AgentExtensions.ConfigureJob<UPOJob>);
                    });
                    // WaitForJobsToComplete makes shutdown wait for running jobs to finish instead
                    // of interrupting them.
                    services.AddQuartzHostedService(options => options.WaitForJobsToComplete = true);
                }).Build();
        }
    }
}
