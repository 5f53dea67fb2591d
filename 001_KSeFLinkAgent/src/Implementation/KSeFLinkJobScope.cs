using Microsoft.Extensions.DependencyInjection;
using KSeF.Link.Agent.Abstraction;
using Microsoft.Extensions.Configuration;
using KSeF.Link.Agent.Jobs;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Polly;
using Microsoft.Extensions.Caching.Memory;
using KSeF.Link.Agent.Models.Options;
using KSeF.Link.Abstraction.Link.Implementation;
using KSeF.Link.Abstraction;
using Rebus.Config;
using Rebus.Routing.TransportMessages;
using Rebus.ServiceProvider;
using Rebus.Serialization.Json;
using Quartz;
using KSeF.Link.Abstraction.KSeF.Implementation;
using KSeF.Link.Agent.Configurations;
using KSeF.Link.Common.Configuration;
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

        public KSeFLinkJobScope(IServiceProvider provider, IHostApplicationLifetime lifetime, IConfiguration configuration, KsefCredential credential, LinkCredential linkCredential)
        {
            host = CreateHost(provider, configuration, credential, linkCredential);
            // The task from RunAsync is not awaited, so the constructor returns while the host
            // keeps running until the application begins to stop.
            host.RunAsync(lifetime.ApplicationStopping);
        }

        public void Dispose()
        {
            host.Dispose();
        }

        private IHost CreateHost(IServiceProvider sourceServiceProvider, IConfiguration configuration, KsefCredential credential, LinkCredential linkCredential)
        {
            // Each credential gets its own host with its own container. Singletons registered
            // here, such as the database context and the memory cache, are therefore separate for
            // each scope.
            var host2 = Host.CreateDefaultBuilder()
                .ConfigureServices(services =>
                {
                    
                    var builder = services.AddOptions<LiteDBOptions>()
                        .Bind(configuration.GetSection("LiteDBOptions"))
                        .PostConfigure(o =>
                        {
                            // This runs after the section has been bound, so Initialize sees the
                            // configured values together with the application base directory.
                            o.Initialize(AppDomain.CurrentDomain.BaseDirectory);
                        });

                    services.AddOptions<LinkServiceOptions>()
                        .Bind(configuration.GetSection("LinkService"));

                    services.AddOptions<KSeFOptions>()
                        .Bind(configuration.GetSection("KSeF"))
                        .PostConfigure(o =>
                        {
                            // Values from the credential override the shared KSeF section only
                            // when they are not blank. Blank values leave the configured password
                            // and certificate path in place.
                            if (!string.IsNullOrWhiteSpace(credential.Password)) o.Password = credential.Password;
                            if (!string.IsNullOrWhiteSpace(credential.Path)) o.CertificatePath = credential.Path;
                        });

                    services.AddSingleton<IKSeFLinkDbContext, KSeFLinkDbContext>();

                    services.AddKeyedSingleton<IKSeFService, KSeFService>(credential.Environment);
                    services.AddKeyedSingleton<ILinkService, LinkService>(credential.Environment);

                    services.AddHttpClient<KSeFService, KSeFService>(o =>
                    {
                        o.BaseAddress = new Uri(KSeFURLs.GetURL(credential.Environment));
                    })
                        .AddTransientHttpErrorPolicy(p => p.WaitAndRetryAsync(KSeFLink.KSeFRetryCount, _ => TimeSpan.FromSeconds(KSeFLink.KSeFRetryTimeout)));


                    services.AddHttpClient<LinkService, LinkService>(o =>
                    {
                        o.BaseAddress = new Uri(linkCredential.ApiURL);
                        o.DefaultRequestHeaders.Add(LinkHeaderNames.API, linkCredential.APIKey);
                    })
                        .AddTransientHttpErrorPolicy(p => p.WaitAndRetryAsync(KSeFLink.KSeFRetryCount, _ => TimeSpan.FromSeconds(KSeFLink.KSeFRetryTimeout)));

                    // SizeLimit turns on size accounting, so every entry added to this cache has
                    // to declare a size.
                    services.AddMemoryCache(o => o.SizeLimit = 200000);
                    services.AddSingleton<IKSeFLinkSessionManager, KSeFLinkSessionManager>();

                    var messageArea = configuration.GetValue<string>("MessageArea");
                    if (string.IsNullOrWhiteSpace(messageArea)) messageArea = string.Empty;
                    // This adds a dot separator only when an area is given. For example, "area"
                    // with environment Test gives "area.Test", which the next line turns into the
                    // queue name "area-Test".
                    if (messageArea.EndsWith('.') == false && messageArea.Length > 0) messageArea = $"{messageArea}.";
                    var queueName = $"{messageArea}{credential.Environment}".Replace(".", "-");
                    var connectionString2 = configuration.GetConnectionString("AzureQueue");
                    services.AddRebus((configure, p) =>
                    {
                        // The session manager is resolved from the outer provider, not from this
                        // host, so forwarding targets come from the application-wide instance.
                        var sessionManager = sourceServiceProvider.GetRequiredService<IKSeFLinkSessionManager>();
                        return configure
                            .Logging(l => l.MicrosoftExtensionsLogging(p.GetRequiredService<ILoggerFactory>()))
                            .Routing(o => o.AddTransportMessageForwarding(_ => Task.FromResult(ForwardAction.ForwardTo(sessionManager.SendTo(credential.Environment)))))
                            .Transport(o => o.UseAzureStorageQueues(connectionString2, queueName));
                    });

                    services.AddQuartz(o =>
                    {
                        o.AddBaseJobs(q => q.Environment = credential.Environment, null);
                    });
                    // WaitForJobsToComplete makes shutdown wait for running jobs to finish instead
                    // of interrupting them.
                    services.AddQuartzHostedService(options => options.WaitForJobsToComplete = true);
                }).Build();
            return host2;
        }
    }
}
