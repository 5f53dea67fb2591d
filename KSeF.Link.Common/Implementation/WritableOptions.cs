/*
 * Lets callers read the current options of T through the options monitor and persist changes by
 * rewriting one named section of a JSON settings file. Update loads that section from the file,
 * applies the caller's changes and writes the whole file back indented, leaving the other sections
 * in place.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using KSeF.Link.Abstraction.Link;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;

namespace KSeF.Link.Common.Implementation;

/// <inheritdoc />
public class WritableOptions<T> : IWritableOptions<T> where T : class, new()
{
    private readonly IConfiguration _configuration;
    private readonly IOptionsMonitor<T> _optionsMonitor;
    private readonly string _name;
    /// <summary>
    /// Static in a generic class, so there is one lock per closed type T; updates for the same T
    /// never interleave their file read and write.
    /// </summary>
    private static readonly object _lock = new();
    /// <summary>
    /// The file may hold enums by name (as configuration binding reads them) or by number.
    /// </summary>
    private static readonly JsonSerializerOptions ReadOptions = new() { Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } };

    public WritableOptions(IConfiguration configuration, IOptionsMonitor<T> optionsMonitor, string name)
    {
        _configuration = configuration;
        _optionsMonitor = optionsMonitor;
        _name = name;
    }

    public T Value => _optionsMonitor.CurrentValue;

    /// <inheritdoc />
    public void Update(Action<T> applyChanges)
    {
        lock (_lock)
        {
            var appsettingsPath = _configuration["AppsettingsJsonPath"]!;
            var jsonObject = JsonNode.Parse(File.ReadAllText(appsettingsPath))!.AsObject();
            // If the section is present it is read from the file, not the monitor; if absent, the
            // current value or a new T is used.
            var value = jsonObject!.TryGetPropertyValue(_name, out var node) ? JsonSerializer.Deserialize<T>(node, ReadOptions) : Value ?? new T();

            applyChanges(value!);
            jsonObject[_name] = JsonNode.Parse(JsonSerializer.Serialize(value));

            File.WriteAllText(appsettingsPath, JsonSerializer.Serialize(jsonObject, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
