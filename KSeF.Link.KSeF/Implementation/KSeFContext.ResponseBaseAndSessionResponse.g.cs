namespace KSeF.Link.KSeF.Implementation
{
    public partial class KSeFContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ResponseBasePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[8];
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).Timestamp,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).Timestamp = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Timestamp",
                JsonPropertyName = null
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTime?>(options, info0);
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ReferenceNumber!,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ReferenceNumber = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ReferenceNumber",
                JsonPropertyName = null
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Int32?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ProcessingCode,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ProcessingCode = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ProcessingCode",
                JsonPropertyName = null
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Int32?>(options, info2);
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ProcessingDescription!,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ProcessingDescription = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ProcessingDescription",
                JsonPropertyName = null
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info3);
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ElementReferenceNumber!,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ElementReferenceNumber = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ElementReferenceNumber",
                JsonPropertyName = null
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).InternalIdentifier!,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).InternalIdentifier = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InternalIdentifier",
                JsonPropertyName = null
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).Upo!,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).Upo = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Upo",
                JsonPropertyName = null
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info6);
            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<byte[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).OctetStream!,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).OctetStream = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "OctetStream",
                JsonPropertyName = null
            };
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<byte[]>(options, info7);
            return properties;
        }

        private void SerializeResponseBase(global::System.Text.Json.Utf8JsonWriter writer, global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase? value)
        {
            if (global::System.Object.ReferenceEquals(value, null))
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_timestamp);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Timestamp, NullableDateTime);
            writer.WriteString(PropName_referenceNumber, value.ReferenceNumber);
            writer.WritePropertyName(PropName_processingCode);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.ProcessingCode, NullableInt32);
            writer.WriteString(PropName_processingDescription, value.ProcessingDescription);
            writer.WriteString(PropName_elementReferenceNumber, value.ElementReferenceNumber);
            writer.WriteString(PropName_internalIdentifier, value.InternalIdentifier);
            writer.WriteString(PropName_upo, value.Upo);
            if (value.OctetStream is null) writer.WriteNull(PropName_octetStream); else writer.WriteBase64String(PropName_octetStream, value.OctetStream);
            writer.WriteEndObject();
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.SessionResponse> SessionResponse => _SessionResponse ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.SessionResponse>)Options.GetTypeInfo(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.SessionResponse));

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.SessionResponse> CreateSessionResponse(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.SessionResponse>? jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Responses.SessionResponse>
                {
                    ObjectCreator = static () => new global::KSeF.Link.Abstraction.KSeF.Models.Responses.SessionResponse(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => KSeFContext.ResponseBasePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = SerializeResponseBase
                };
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
