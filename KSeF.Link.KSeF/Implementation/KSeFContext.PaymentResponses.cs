/*
 * Describes to System.Text.Json how to create, read and write PaymentGetReferenceNumbersResponse
 * and PaymentIdentifierResponse objects without reflection. Each Create_ method first lets
 * TryGetTypeInfoForRuntimeCustomConverter supply a type info. Only when that fails does it
 * assemble object metadata from three pieces: a parameterless creator, a lazily run property
 * initializer, and a hand-written serialize handler. The property initializer and the serialize
 * handler for a type must list the same members in the same order. A public property caches the
 * resolved type info for PaymentIdentifierResponse so that later lookups skip the options.
 */
namespace KSeF.Link.KSeF.Implementation;

public partial class KSeFContext : global::System.Text.Json.Serialization.JsonSerializerContext
{
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse> Create_PaymentGetReferenceNumbersResponse(global::System.Text.Json.JsonSerializerOptions options)
    {
        // When the helper hands back a type info, the whole object description below is skipped
        // and that type info is returned as it is, apart from the resolver being stamped on it.
        if (!TryGetTypeInfoForRuntimeCustomConverter(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse>? jsonTypeInfo))
        {
            var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse>
            {
                ObjectCreator = static () => new global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => PaymentGetReferenceNumbersResponsePropInit(options),
                ConstructorParameterMetadataInitializer = null,
                SerializeHandler = PaymentGetReferenceNumbersResponseSerializeHandler
            };

            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            // With null number handling, the type takes whatever number handling the options
            // define, so it has no override of its own.
            jsonTypeInfo.NumberHandling = null;
        }

        // The resolver is set outside the if, so a type info supplied by a runtime converter is
        // also tagged as coming from this context.
        jsonTypeInfo.OriginatingResolver = this;

        return jsonTypeInfo;
    }

    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] PaymentGetReferenceNumbersResponsePropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
        // The length must equal the number of entries filled below, which is nine. A larger array
        // would leave null slots, and a smaller one would throw IndexOutOfRangeException at the
        // last assignment.
        var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[9];

        // Only this first entry names the response type itself as its DeclaringType. The other
        // eight name ResponseBase, which marks them as inherited members, although their getters
        // and setters cast to the derived type.
        var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string[]?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).KsefReferenceNumberList,
            Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).KsefReferenceNumberList = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "KsefReferenceNumberList",
            JsonPropertyName = null
        };
        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

        var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).Timestamp,
            Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).Timestamp = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Timestamp",
            JsonPropertyName = null
        };
        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

        var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).ReferenceNumber,
            Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).ReferenceNumber = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ApplicationReferenceNumber",
            JsonPropertyName = null
        };
        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

        var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).ProcessingCode,
            Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).ProcessingCode = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ProcessingCode",
            JsonPropertyName = null
        };
        properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

        var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).ProcessingDescription,
            Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).ProcessingDescription = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ProcessingDescription",
            JsonPropertyName = null
        };
        properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

        var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).ElementReferenceNumber,
            Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).ElementReferenceNumber = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ElementReferenceNumber",
            JsonPropertyName = null
        };
        properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

        var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).InternalIdentifier,
            Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).InternalIdentifier = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ReferenceNumber",
            JsonPropertyName = null
        };
        properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);

        var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).Upo,
            Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).Upo = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Upo",
            JsonPropertyName = null
        };
        properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info7);

        var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<byte[]?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).OctetStream,
            Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse)obj).OctetStream = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "OctetStream",
            JsonPropertyName = null
        };
        properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info8);

        return properties;
    }

    private void PaymentGetReferenceNumbersResponseSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentGetReferenceNumbersResponse? value)
    {
        // A null response becomes a JSON null literal in place of an object, and no properties are
        // written.
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WritePropertyName(PropName_ksefReferenceNumberList);
        // The array is written by another handler of this context, and how it treats a null array
        // is decided there.
        StringArraySerializeHandler(writer, value.KsefReferenceNumberList);
        writer.WritePropertyName(PropName_timestamp);
        // The nullable DateTime and nullable int go through JsonSerializer with this context's
        // type infos. This lets a null become a JSON null and lets a present value use the
        // formatting set by the options.
        global::System.Text.Json.JsonSerializer.Serialize(writer, value.Timestamp, NullableDateTime);
        // Utf8JsonWriter.WriteString writes a JSON null when the string is null, so no null check
        // is needed for this and the following string members.
        writer.WriteString(PropName_referenceNumber, value.ReferenceNumber);
        writer.WritePropertyName(PropName_processingCode);
        global::System.Text.Json.JsonSerializer.Serialize(writer, value.ProcessingCode, NullableInt32);
        writer.WriteString(PropName_processingDescription, value.ProcessingDescription);
        writer.WriteString(PropName_elementReferenceNumber, value.ElementReferenceNumber);
        writer.WriteString(PropName_internalIdentifier, value.InternalIdentifier);
        writer.WriteString(PropName_upo, value.Upo);
        // WriteBase64String offers no null form, so a null array is written with WriteNull under
        // the same property name. This keeps the property present in the output either way.
        if (value.OctetStream is null) writer.WriteNull(PropName_octetStream); else writer.WriteBase64String(PropName_octetStream, value.OctetStream);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Defines the source generated JSON serialization contract metadata for a given type.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentIdentifierResponse> PaymentIdentifierResponse
    {
        // The first read asks Options for the type info, so whichever resolver is set on those
        // options supplies it, and the result is stored in the backing field for later reads. The
        // ??= is not atomic, so two threads reading it first at the same moment may each resolve
        // the type info, and the last write is kept.
        get => _PaymentIdentifierResponse ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentIdentifierResponse>)Options.GetTypeInfo(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentIdentifierResponse));
    }

    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentIdentifierResponse> Create_PaymentIdentifierResponse(global::System.Text.Json.JsonSerializerOptions options)
    {
        // This follows the same steps as Create_PaymentGetReferenceNumbersResponse. A type info
        // from a runtime converter takes precedence, and otherwise object metadata is built from a
        // parameterless creator, a lazy property list and a direct serialize handler.
        if (!TryGetTypeInfoForRuntimeCustomConverter(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentIdentifierResponse>? jsonTypeInfo))
        {
            var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentIdentifierResponse>
            {
                ObjectCreator = static () => new global::KSeF.Link.Abstraction.KSeF.Models.Responses.PaymentIdentifierResponse(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => PaymentIdentifierResponsePropInit(options),
                ConstructorParameterMetadataInitializer = null,
                SerializeHandler = PaymentIdentifierResponseSerializeHandler
            };

            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // Stamping the resolver on both paths means a type info produced here always reports this
        // context as the resolver that created it.
        jsonTypeInfo.OriginatingResolver = this;

        return jsonTypeInfo;
    }
}
