using KSeF.Link.Abstraction.Link;
using KSeF.Link.Agent.Models;
using KSeF.Link.Common;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Rebus.Config;
using Rebus.Retry.Simple;
using Rebus.Routing.TypeBased;
using Rebus.Serialization;
using Rebus.Serialization.Json;
using Rebus.ServiceProvider;
using Rebus.Transport.InMem;

namespace KSeF.Link.Agent.Options;

/// <summary>
/// Sets up the bus; AddRebus calls Configure (a RebusConfigurer cannot be built as an option).
/// </summary>
public class ConfigureRebusConfigurer
{
    private readonly ILoggerFactory _loggerFactory;
    private readonly IOptions<System.Text.Json.JsonSerializerOptions>? _options;
    private readonly ICredentials? _credentials;
    private readonly InMemNetwork _network;

    public ConfigureRebusConfigurer(IOptions<System.Text.Json.JsonSerializerOptions> options, ILoggerFactory loggerFactory, ICredentials credentials, InMemNetwork network)
    {
        _options = options;
        _loggerFactory = loggerFactory;
        _credentials = credentials;
        _network = network;
    }

    public void Configure(RebusConfigurer options)
    {
        // Credentials must already hold link details here; the Id becomes the queue name below and
        // must not be null.
        var linkDetails = _credentials!.Link.GetLinkDetails();
        options
            // Podaj dostawcę logów dla biblioteki Rebus
            // https://rebus.fm/2-configuring-rebus
            .Logging(logging => RebusConfigureLoggerFactory.Configure(logging, _loggerFactory))
            // Ustaw niestandandowy serializator
            // https://docs.rebus.fm/usage/serialization/#breaking-news-brand-new-serializer-in-2-0-0-beta
            .Serialization(s => s.UseSystemTextJson(_options!.Value))
            // Ustaw lokalną pamięć dla kolejki (wspólna sieć z kontenera)
            // https://docs.rebus.fm/patterns/early-message-retrieval
            .Transport(t => t.UseInMemoryTransport(_network, linkDetails.Id!))
            // Routowanie do systemu integracja dla każdego polecenia
            // https://docs.rebus.fm/routing
            .Routing(r => r.TypeBased()
                .AddKSeFTypeMappings(linkDetails.Id!)
            );
    }
}
