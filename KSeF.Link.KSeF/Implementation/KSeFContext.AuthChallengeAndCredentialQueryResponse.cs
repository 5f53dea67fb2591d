/*
 * Describes AuthChallengeResponse and CredentialQueryResponse to System.Text.Json without
 * reflection, so this context can serialize and deserialize them. Each property descriptor carries
 * static lambdas that cast the boxed object and read or write one member. A hand-ordered writer
 * emits AuthChallengeResponse straight to a Utf8JsonWriter. CredentialQueryResponse metadata is
 * cached on first access. Its construction either defers to a converter registered at runtime or
 * combines a parameterless creator, a lazily built property list and a direct writer.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Invoice;
using KSeF.Link.Abstraction.KSeF.Models.Requests;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.KSeF.REST.Models;
using KSeF.Link.KSeF.REST.Requests;
using KSeF.Link.KSeF.REST.Responses;

namespace KSeF.Link.KSeF.Implementation;

public partial class KSeFContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// Returns ten descriptors: two members declared on AuthChallengeResponse and eight inherited
    /// from ResponseBase, which carry ResponseBase as DeclaringType so their lambdas cast to the
    /// base class. PropertyName is the member name, and JsonPropertyName is null, so the JSON name
    /// comes from the options in use. The val! in the setters only quiets nullability warnings, so
    /// a JSON null still reaches the property. Timestamp and ProcessingCode are nullable value
    /// types, so a missing or null value is stored as null rather than a default date or zero.
    /// </summary>
    private static JsonPropertyInfo[] CreateAuthChallengeResponseProperties(JsonSerializerOptions options) =>
    [
        JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(AuthChallengeResponse),
            Converter = null,
            Getter = static obj => ((AuthChallengeResponse)obj).Identifier,
            Setter = static (obj, val) => ((AuthChallengeResponse)obj).Identifier = val!,
            IgnoreCondition = (JsonIgnoreCondition?)null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = (JsonNumberHandling?)null,
            PropertyName = "Identifier",
            JsonPropertyName = null
        }),
        JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(AuthChallengeResponse),
            Converter = null,
            Getter = static obj => ((AuthChallengeResponse)obj).Challenge,
            Setter = static (obj, val) => ((AuthChallengeResponse)obj).Challenge = val!,
            IgnoreCondition = (JsonIgnoreCondition?)null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = (JsonNumberHandling?)null,
            PropertyName = "Challenge",
            JsonPropertyName = null
        }),
        JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<DateTime?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ResponseBase),
            Converter = null,
            Getter = static obj => ((ResponseBase)obj).Timestamp,
            Setter = static (obj, val) => ((ResponseBase)obj).Timestamp = val,
            IgnoreCondition = (JsonIgnoreCondition?)null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = (JsonNumberHandling?)null,
            PropertyName = "Timestamp",
            JsonPropertyName = null
        }),
        JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ResponseBase),
            Converter = null,
            Getter = static obj => ((ResponseBase)obj).ReferenceNumber,
            Setter = static (obj, val) => ((ResponseBase)obj).ReferenceNumber = val,
            IgnoreCondition = (JsonIgnoreCondition?)null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = (JsonNumberHandling?)null,
            PropertyName = "ReferenceNumber",
            JsonPropertyName = null
        }),
        JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<int?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ResponseBase),
            Converter = null,
            Getter = static obj => ((ResponseBase)obj).ProcessingCode,
            Setter = static (obj, val) => ((ResponseBase)obj).ProcessingCode = val,
            IgnoreCondition = (JsonIgnoreCondition?)null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = (JsonNumberHandling?)null,
            PropertyName = "ProcessingCode",
            JsonPropertyName = null
        }),
        JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ResponseBase),
            Converter = null,
            Getter = static obj => ((ResponseBase)obj).ProcessingDescription,
            Setter = static (obj, val) => ((ResponseBase)obj).ProcessingDescription = val!,
            IgnoreCondition = (JsonIgnoreCondition?)null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = (JsonNumberHandling?)null,
            PropertyName = "ProcessingDescription",
            JsonPropertyName = null
        }),
        JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ResponseBase),
            Converter = null,
            Getter = static obj => ((ResponseBase)obj).ElementReferenceNumber,
            Setter = static (obj, val) => ((ResponseBase)obj).ElementReferenceNumber = val!,
            IgnoreCondition = (JsonIgnoreCondition?)null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = (JsonNumberHandling?)null,
            PropertyName = "ElementReferenceNumber",
            JsonPropertyName = null
        }),
        JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ResponseBase),
            Converter = null,
            Getter = static obj => ((ResponseBase)obj).InternalIdentifier,
            Setter = static (obj, val) => ((ResponseBase)obj).InternalIdentifier = val!,
            IgnoreCondition = (JsonIgnoreCondition?)null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = (JsonNumberHandling?)null,
            PropertyName = "InternalIdentifier",
            JsonPropertyName = null
        }),
        JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ResponseBase),
            Converter = null,
            Getter = static obj => ((ResponseBase)obj).Upo,
            Setter = static (obj, val) => ((ResponseBase)obj).Upo = val!,
            IgnoreCondition = (JsonIgnoreCondition?)null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = (JsonNumberHandling?)null,
            PropertyName = "Upo",
            JsonPropertyName = null
        }),
        JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<byte[]?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ResponseBase),
            Converter = null,
            Getter = static obj => ((ResponseBase)obj).OctetStream,
            Setter = static (obj, val) => ((ResponseBase)obj).OctetStream = val!,
            IgnoreCondition = (JsonIgnoreCondition?)null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = (JsonNumberHandling?)null,
            PropertyName = "OctetStream",
            JsonPropertyName = null
        })
    ];

    /// <summary>
    /// Writes the same members, in the same order, as the descriptor list above, using the
    /// PropName_ fields. Strings go through WriteString, which writes JSON null for a null string,
    /// so every member appears in the output even when empty.
    /// </summary>
    private void WriteAuthChallengeResponse(Utf8JsonWriter writer, AuthChallengeResponse? value)
    {
        // A null response becomes the literal null rather than an empty object.
        if (value is null)
        {
            writer.WriteNullValue();
            // Returning here keeps WriteStartObject from running on a null value.
            return;
        }

        writer.WriteStartObject();
        writer.WriteString(PropName_identifier, value.Identifier);
        writer.WriteString(PropName_challenge, value.Challenge);
        // The property name must be written before the nested Serialize call, because that call
        // only writes a value into the open object.
        writer.WritePropertyName(PropName_timestamp);
        // Serializing through the NullableDateTime type info writes null for a missing timestamp
        // and otherwise uses that type info's date format.
        JsonSerializer.Serialize(writer, value.Timestamp, NullableDateTime);
        writer.WriteString(PropName_referenceNumber, value.ReferenceNumber);
        writer.WritePropertyName(PropName_processingCode);
        // Same pattern for the nullable integer: null when absent, otherwise a plain JSON number.
        JsonSerializer.Serialize(writer, value.ProcessingCode, NullableInt32);
        writer.WriteString(PropName_processingDescription, value.ProcessingDescription);
        writer.WriteString(PropName_elementReferenceNumber, value.ElementReferenceNumber);
        writer.WriteString(PropName_internalIdentifier, value.InternalIdentifier);
        writer.WriteString(PropName_upo, value.Upo);
        // A null OctetStream is written as null, like the string members above.
        if (value.OctetStream is null) writer.WriteNull(PropName_octetStream); else writer.WriteBase64String(PropName_octetStream, value.OctetStream);
        // Closes the object opened above; each WriteStartObject needs a matching WriteEndObject
        // for the writer to stay valid.
        writer.WriteEndObject();
    }

    /// <summary>
    /// The first read resolves the metadata through Options.GetTypeInfo and stores it in
    /// _CredentialQueryResponse, and later reads return the stored instance. The cast only adds a
    /// nullable annotation; the runtime type is the same.
    /// </summary>
    public JsonTypeInfo<CredentialQueryResponse?> CredentialQueryResponse => _CredentialQueryResponse ??= (JsonTypeInfo<CredentialQueryResponse?>)Options.GetTypeInfo(typeof(CredentialQueryResponse));

    /// <summary>
    /// Builds CredentialQueryResponse metadata for the given options. A custom converter registered
    /// at runtime takes precedence over the object description built here.
    /// </summary>
    private JsonTypeInfo<CredentialQueryResponse> CreateCredentialQueryResponse(JsonSerializerOptions options)
    {
        // When the options hold a converter for this type, jsonTypeInfo comes from that converter,
        // and the object description below is skipped.
        if (!TryGetTypeInfoForRuntimeCustomConverter<CredentialQueryResponse>(options, out JsonTypeInfo<CredentialQueryResponse> jsonTypeInfo))
        {
            // New instances come from the parameterless constructor. The property list is created
            // only when the serializer first asks for it. WriteCredentialQueryResponse is the
            // direct output path for this type.
            JsonObjectInfoValues<CredentialQueryResponse> objectInfo = new()
            {
                ObjectCreator = static () => new CredentialQueryResponse(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => CreateCredentialQueryResponseProperties(options),
                ConstructorParameterMetadataInitializer = null,
                SerializeHandler = WriteCredentialQueryResponse
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<CredentialQueryResponse>(options, objectInfo);
            // A null NumberHandling leaves the choice to the serializer options instead of fixing
            // one for this type.
            jsonTypeInfo.NumberHandling = null;
        }

        // Set on both paths, so the returned metadata, including converter-backed metadata,
        // records this context as its resolver.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
