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

public class ConfigureRebusConfigurer: IConfigureOptions<RebusConfigurer>
{
    private readonly ILoggerFactory _loggerFactory;
    private readonly IOptions<System.Text.Json.JsonSerializerOptions>? _options;
    private readonly ICredentials? _credentials;

    public ConfigureRebusConfigurer(IOptions<System.Text.Json.JsonSerializerOptions> options, ILoggerFactory loggerFactory, ICredentials credentials)
    {
        _options = options;
        _loggerFactory = loggerFactory;
        _credentials = credentials;
    }

    public void Configure(RebusConfigurer options)
    {
        // Credentials must already hold link details here; the Id becomes the queue name below and
        // must not be null.
        var linkDetails = _credentials!.Link.GetLinkDetails();
        options
            // Podaj dostawcę logów dla biblioteki Rebus
            // https://rebus.fm/2-configuring-rebus
            .Logging(console => RebusConfigureLoggerFactory.Configure(console, _loggerFactory))
            // Ustaw niestandandowy serializator
            // https://docs.rebus.fm/usage/serialization/#breaking-news-brand-new-serializer-in-2-0-0-beta
            .Serialization(static s => s.Register(_ => new RebusJsonSerializer(o => o.ConfigureJsonSerializerOptions())))
            // Wymagany dla niektórych rozszerzeń
            // https://github.com/rebus-org/Rebus/pull/876#issuecomment-1776349072
            .Options(opt => opt.AutomaticallyRetryTransportExceptions = true)
            // Ustaw lokalną pamięć dla kolejki
            // https://docs.rebus.fm/patterns/early-message-retrieval
            .Transport(t => t.UseInMemoryTransport(new InMemNetwork(), linkDetails.Id!))
            // Routowanie do systemu integracja dla każdego polecenia
            // https://docs.rebus.fm/routing
            .Routing(r => r.TypeBased()
                .AddIXMLTypeMappings()
                .AddKSeFTypeMappings()
            );
    }
}
