using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace KSeF.Link.KSeF.Implementation;

// The generator's main part, written by hand: the generator is off for this project (see the csproj).
public partial class KSeFContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    // Mirrors the JsonSourceGenerationOptions of KSeFContext.12.cs.
    private static readonly JsonSerializerOptions s_defaultOptions = new()
    {
        WriteIndented = true,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        AllowTrailingCommas = true
    };

    public static KSeFContext Default { get; } = new KSeFContext(new JsonSerializerOptions(s_defaultOptions));

    public KSeFContext() : base(null) { }

    public KSeFContext(JsonSerializerOptions options) : base(options) { }

    protected override JsonSerializerOptions? GeneratedSerializerOptions { get; } = s_defaultOptions;

    public override JsonTypeInfo? GetTypeInfo(Type type)
    {
        Options.TryGetTypeInfo(type, out JsonTypeInfo? typeInfo);
        return typeInfo;
    }

    // Null means "not served here": a Combine-d resolver then falls back to reflection.
    JsonTypeInfo? IJsonTypeInfoResolver.GetTypeInfo(Type type, JsonSerializerOptions options) => null;
}
