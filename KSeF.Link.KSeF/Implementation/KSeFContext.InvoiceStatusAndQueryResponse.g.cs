#pragma warning disable CS0162
#pragma warning disable CS1591
#nullable disable

namespace KSeF.Link.KSeF.Implementation
{
    public partial class KSeFContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceStatusResponse> InvoiceStatusResponse
        {
            // The metadata is resolved once through Options and cached in the field. Concurrent
            // first calls may both resolve it, and the last assignment wins, which is harmless
            // because both results come from the same options.
            get => _InvoiceStatusResponse ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceStatusResponse>)Options.GetTypeInfo(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceStatusResponse));
        }

        /// <summary>
        /// This builds the InvoiceStatusResponse metadata. A converter registered at runtime for
        /// the type takes precedence over the generated object metadata.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceStatusResponse> Create_InvoiceStatusResponse(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When a runtime custom converter exists, the generated creator, property list and
            // fast-path writer are all skipped, and only OriginatingResolver is set below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceStatusResponse>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceStatusResponse> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceStatusResponse>
                {
                    // Deserialization always uses the parameterless constructor and then fills the
                    // members through their setters, because no parameterized constructor creator
                    // is supplied.
                    ObjectCreator = () => new global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceStatusResponse(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => InvoiceStatusResponsePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = InvoiceStatusResponseSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceStatusResponse>(options, objectInfo);
                // A null NumberHandling means the options-level setting applies to this type.
                jsonTypeInfo.NumberHandling = null;
            }

            // Tagging the metadata with this context lets it be matched to the resolver that
            // produced it, and this happens on both branches.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// This produces the twelve property descriptors for InvoiceQueryResponse. Slots 0 to 3
        /// hold the type's own members and slots 4 to 11 hold the members inherited from
        /// ResponseBase. The array size and the indexes must stay in step when a member is added.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] GeneratedPropertyInitializer_KSeF_Link_Abstraction_KSeF_Models_Responses_InvoiceQueryResponse(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The length is 12: four declared members plus eight inherited ones. Writing past
            // properties[11] would throw at metadata creation time.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[12];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceQueryResponse),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceQueryResponse)obj).PageSize,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceQueryResponse)obj).PageSize = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "PageSize",
                JsonPropertyName = null
            };
            // The descriptor is bound to these specific options. Reusing the array with other
            // options would pair converters with the wrong settings.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceQueryResponse),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceQueryResponse)obj).PageOffset,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceQueryResponse)obj).PageOffset = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "PageOffset",
                JsonPropertyName = null
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceQueryResponse),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceQueryResponse)obj).NumberOfElements,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceQueryResponse)obj).NumberOfElements = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "NumberOfElements",
                JsonPropertyName = null
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceHeader[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceQueryResponse),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceQueryResponse)obj).InvoiceHeaderList,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceQueryResponse)obj).InvoiceHeaderList = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "InvoiceHeaderList",
                JsonPropertyName = null
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            // Members that are declared on ResponseBase use ResponseBase as their DeclaringType
            // and cast to it in their accessors, so the same descriptor shape works for every
            // derived response.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::System.DateTime>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).Timestamp,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).Timestamp = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Timestamp",
                JsonPropertyName = null
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ReferenceNumber,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ReferenceNumber = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ReferenceNumber",
                JsonPropertyName = null
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<int>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ProcessingCode,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ProcessingCode = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ProcessingCode",
                JsonPropertyName = null
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);

            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ProcessingDescription,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ProcessingDescription = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ProcessingDescription",
                JsonPropertyName = null
            };
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info7);

            var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ElementReferenceNumber,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ElementReferenceNumber = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ElementReferenceNumber",
                JsonPropertyName = null
            };
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info8);

            var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).InternalIdentifier,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).InternalIdentifier = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "InternalIdentifier",
                JsonPropertyName = null
            };
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info9);

            var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).Upo,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).Upo = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Upo",
                JsonPropertyName = null
            };
            properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info10);

            // For a byte[] member with no converter, System.Text.Json's default converter reads
            // and writes it as a Base64 string.
            var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<byte[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).OctetStream,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).OctetStream = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "OctetStream",
                JsonPropertyName = null
            };
            properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info11);

            return properties;
        }

        private void WriteInvoiceQueryResponse(global::System.Text.Json.Utf8JsonWriter writer, global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceQueryResponse value)
        {
            // A null response is written as a bare JSON null so that it stays valid when nested
            // inside an enclosing object or array.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // Property order is fixed here: the three page counters, then the header list, then
            // the ResponseBase members in declaration order. Any consumer that compares output
            // text depends on this order.
            writer.WriteStartObject();
            // The PropName_ fields written here are precomputed property-name fields of
            // this context. Each one must pair with the value written beside it, and none of them
            // is renamed by a naming policy at this point.
            writer.WriteNumber(PropName_pageSize, value.PageSize);
            writer.WriteNumber(PropName_pageOffset, value.PageOffset);
            writer.WriteNumber(PropName_numberOfElements, value.NumberOfElements);
            writer.WritePropertyName(PropName_invoiceHeaderList);
            // The header array is written by its own generated writer, which is expected to handle
            // a null InvoiceHeaderList as well as each element's object shape.
            InvoiceHeaderArraySerializeHandler(writer, value.InvoiceHeaderList);
            writer.WritePropertyName(PropName_timestamp);
            // Nullable members go through JsonSerializer.Serialize with the context's own nullable
            // metadata, so a missing Timestamp is written as JSON null and a present one uses the
            // DateTime converter configured in the options.
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).Timestamp, NullableDateTime);
            writer.WriteString(PropName_referenceNumber, ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).ReferenceNumber);
            writer.WritePropertyName(PropName_processingCode);
            // ProcessingCode follows the same path: null becomes JSON null, and any other value is
            // written as a plain number.
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).ProcessingCode, NullableInt32);
            writer.WriteString(PropName_processingDescription, ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).ProcessingDescription);
            writer.WriteString(PropName_elementReferenceNumber, ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).ElementReferenceNumber);
            writer.WriteString(PropName_internalIdentifier, ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).InternalIdentifier);
            writer.WriteString(PropName_upo, ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).Upo);
            // A null OctetStream is written as null, like the string members above.
            if (((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).OctetStream is null) writer.WriteNull(PropName_octetStream); else writer.WriteBase64String(PropName_octetStream, ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).OctetStream);
            writer.WriteEndObject();
        }
    }
}
