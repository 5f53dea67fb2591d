/*
 * Applies the shared ConfigureJsonSerializerOptions extension to every JsonSerializerOptions
 * instance built through the options system.
 */
using System.Text.Json;
using KSeF.Link.Common;
using Microsoft.Extensions.Options;

namespace KSeF.Link.Agent.Options;

public class ConfigureJsonSerializerOptions : IConfigureOptions<JsonSerializerOptions>
{
    public void Configure(JsonSerializerOptions options) => options.ConfigureJsonSerializerOptions();
}
