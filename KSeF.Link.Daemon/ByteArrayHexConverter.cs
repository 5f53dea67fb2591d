/*
 * Serializes byte arrays in JSON as hexadecimal strings instead of the default Base64 form, and
 * parses such strings back into bytes when reading.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

public sealed class ByteArrayHexConverter : JsonConverter<byte[]>
{
    private readonly JsonSerializerOptions _options;

    public ByteArrayHexConverter()
    {
        // Inicjalizacja z domyślnymi opcjami
        _options = new JsonSerializerOptions(JsonSerializerOptions.Default);
        // Dodanie tego samego konwertera do opcji
        _options.Converters.Add(this);
    }
    public override byte[] Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        return Convert.FromHexString(reader.GetString()!);
    }

    public override void Write(Utf8JsonWriter writer, byte[] value, JsonSerializerOptions options)
    {
        // Convert.ToHexString writes two uppercase digits per byte, so the bytes 0x0A and 0xFF
        // become "0AFF"; Convert.FromHexString in Read accepts either letter case.
        writer.WriteStringValue(Convert.ToHexString(value));
    }
}
