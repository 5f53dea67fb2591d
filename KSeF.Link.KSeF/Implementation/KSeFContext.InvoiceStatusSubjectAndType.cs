#pragma warning disable CS8765

namespace KSeF.Link.KSeF.Implementation
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Text.Encodings.Web;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    /// <summary>
    ///   Provide JsonSerializerContext implementation for System.Text.Json without reflexion.
    /// </summary>
    public partial class KSeFContext : JsonSerializerContext
    {
            #region invoice-query-params-range
            /// <summary>
            /// Builds the six property descriptors for InvoiceQueryParamsRange in a fixed order:
            /// the two range bounds declared on the range type itself, then Subject, PageSkip,
            /// PageSize and PageLimit, whose getters read them through InvoiceQueryParamsBase. The
            /// same six members, in the same order, are written by
            /// InvoiceQueryParamsRangeSerializeHandler, so a property added here must also be added
            /// there.
            /// </summary>
            private static JsonPropertyInfo[] InvoiceQueryParamsRangePropInit(JsonSerializerOptions options)
            {
                // The length must equal the number of slots filled below; an unfilled slot would
                // stay null in the returned array.
                JsonPropertyInfo[] properties = new JsonPropertyInfo[6];
                // Converter is null, so the DateTime converter comes from the options.
                // JsonPropertyName is null, so the JSON name comes from PropertyName under the
                // options' naming policy. The fast-path handler writes the PropName_ fields
                // directly instead, so the two names must agree.
                JsonPropertyInfoValues<global::System.DateTime> propInfo0 = new JsonPropertyInfoValues<global::System.DateTime>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsRange),
                    Converter = null,
                    Getter = static @obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsRange)@obj).InvoicingDateFrom,
                    Setter = static (@obj, @value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "InvoicingDateFrom",
                    JsonPropertyName = null
                };
                // CreatePropertyInfo binds the descriptor to these options, which are the ones
                // passed into the initializer.
                properties[0] = JsonMetadataServices.CreatePropertyInfo<global::System.DateTime>(options, propInfo0);
                // The upper bound mirrors the lower bound. Nothing here checks that
                // InvoicingDateTo is later than InvoicingDateFrom.
                JsonPropertyInfoValues<global::System.DateTime> propInfo1 = new JsonPropertyInfoValues<global::System.DateTime>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsRange),
                    Converter = null,
                    Getter = static @obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsRange)@obj).InvoicingDateTo,
                    Setter = static (@obj, @value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "InvoicingDateTo",
                    JsonPropertyName = null
                };
                properties[1] = JsonMetadataServices.CreatePropertyInfo<global::System.DateTime>(options, propInfo1);
                // DeclaringType is the base class, so the getter's cast to InvoiceQueryParamsBase
                // works for the range type and for any other type derived from that base.
                JsonPropertyInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceSubject> propInfo2 = new JsonPropertyInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceSubject>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsBase),
                    Converter = null,
                    Getter = static @obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsBase)@obj).Subject,
                    Setter = static (@obj, @value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Subject",
                    JsonPropertyName = null
                };
                // Subject's converter is resolved from the options when the property is used, so
                // it follows whatever Create_InvoiceSubject produced.
                properties[2] = JsonMetadataServices.CreatePropertyInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceSubject>(options, propInfo2);
                // The three paging values are plain ints. Nothing in this metadata limits their
                // range, so negative or zero values pass through unchanged.
                JsonPropertyInfoValues<int> propInfo3 = new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsBase),
                    Converter = null,
                    Getter = static @obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsBase)@obj).PageSkip,
                    Setter = static (@obj, @value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "PageSkip",
                    JsonPropertyName = null
                };
                // Every setter in this method throws InvalidOperationException, so metadata-driven
                // deserialization fails as soon as JSON contains one of these properties.
                properties[3] = JsonMetadataServices.CreatePropertyInfo<int>(options, propInfo3);
                JsonPropertyInfoValues<int> propInfo4 = new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsBase),
                    Converter = null,
                    Getter = static @obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsBase)@obj).PageSize,
                    Setter = static (@obj, @value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "PageSize",
                    JsonPropertyName = null
                };
                properties[4] = JsonMetadataServices.CreatePropertyInfo<int>(options, propInfo4);
                JsonPropertyInfoValues<int> propInfo5 = new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsBase),
                    Converter = null,
                    Getter = static @obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsBase)@obj).PageLimit,
                    Setter = static (@obj, @value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "PageLimit",
                    JsonPropertyName = null
                };
                properties[5] = JsonMetadataServices.CreatePropertyInfo<int>(options, propInfo5);

                // The serializer calls this array lazily through the PropertyMetadataInitializer
                // of the matching object info.
                return properties;
            }

            /// <summary>
            /// Fast-path writer that emits the JSON object directly, without walking the property
            /// descriptors. A null instance becomes the JSON literal null instead of an empty
            /// object.
            /// </summary>
            private void InvoiceQueryParamsRangeSerializeHandler(Utf8JsonWriter writer, global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsRange? value)
            {
                if (value == null)
                {
                    writer.WriteNullValue();
                    return;
                }

                // Field order here fixes the order of the output; for example, the dates always
                // come before subject.
                writer.WriteStartObject();
                // Utf8JsonWriter writes a DateTime as an ISO 8601 string. The DateTime kind
                // decides the suffix: Utc gets a trailing Z, Local gets an offset and Unspecified
                // gets neither.
                writer.WriteString(PropName_invoicingDateFrom, value.InvoicingDateFrom);
                writer.WriteString(PropName_invoicingDateTo, value.InvoicingDateTo);
                // The name is written first and the value is then delegated to the InvoiceSubject
                // type info. This way a runtime enum converter from the options, if present, also
                // applies inside this object.
                writer.WritePropertyName(PropName_subject);
                JsonSerializer.Serialize(writer, value.Subject, InvoiceSubject);
                // The ints are written as bare JSON numbers, never as quoted strings, whatever
                // NumberHandling the options set.
                writer.WriteNumber(PropName_pageSkip, value.PageSkip);
                writer.WriteNumber(PropName_pageSize, value.PageSize);
                writer.WriteNumber(PropName_pageLimit, value.PageLimit);
                writer.WriteEndObject();
            }
            #endregion
        #region invoice-status
        /// <summary>
        ///   Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus> InvoiceStatus
        {
            // The ??= caches the first result, so later reads skip the resolver. The cast relies
            // on GetTypeInfo returning typed metadata for exactly InvoiceStatus.
            get => this._InvoiceStatus ??= (JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus>)this.Options.GetTypeInfo(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus));
        }

        /// <summary>
        /// Produces the metadata for InvoiceStatus: a parameterless constructor, three settable
        /// properties and a fast-path writer.
        /// </summary>
        private JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus> Create_InvoiceStatus(JsonSerializerOptions options)
        {
            // If the helper reports a converter for InvoiceStatus registered at runtime in the
            // options, its type info is used as is and the object metadata below is never built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus>(options, out JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus>? jsonTypeInfo))
            {
                JsonObjectInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus> objectInfo = new JsonObjectInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus>
                {
                    // Deserialization creates an empty instance first and then assigns each JSON
                    // property through the setters in InvoiceStatusPropInit.
                    ObjectCreator = static () => new global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => InvoiceStatusPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = InvoiceStatusSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus>(options, objectInfo);
                // Null means the type has no NumberHandling of its own and takes the options'
                // setting.
                jsonTypeInfo.NumberHandling = null;
            }
            // Runs on both branches, so even a converter-backed info is marked as coming from this
            // context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Unlike the range type, all three properties here have working setters, so InvoiceStatus
        /// can be read back from JSON.
        /// </summary>
        private static JsonPropertyInfo[] InvoiceStatusPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[3];
            JsonPropertyInfoValues<global::System.String> propInfo0 = new JsonPropertyInfoValues<global::System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus),
                Converter = null,
                Getter = static @obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus)@obj).InvoiceNumber,
                Setter = static (@obj, @value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus)@obj).InvoiceNumber = @value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InvoiceNumber",
                JsonPropertyName = null
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, propInfo0);
            JsonPropertyInfoValues<global::System.String> propInfo1 = new JsonPropertyInfoValues<global::System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus),
                Converter = null,
                Getter = static @obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus)@obj).KsefReferenceNumber,
                Setter = static (@obj, @value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus)@obj).KsefReferenceNumber = @value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "KsefReferenceNumber",
                JsonPropertyName = null
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, propInfo1);
            // AcquisitionTimestamp is a nullable DateTime, so a JSON null sets it to no value
            // instead of failing.
            JsonPropertyInfoValues<global::System.Nullable<global::System.DateTime>> propInfo2 = new JsonPropertyInfoValues<global::System.Nullable<global::System.DateTime>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus),
                Converter = null,
                Getter = static @obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus)@obj).AcquisitionTimestamp,
                Setter = static (@obj, @value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus)@obj).AcquisitionTimestamp = @value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AcquisitionTimestamp",
                JsonPropertyName = null
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::System.DateTime>>(options, propInfo2);

            return properties;
        }

        /// <summary>
        /// Writes InvoiceStatus in the fixed order number, reference, timestamp. A null instance
        /// becomes the JSON literal null.
        /// </summary>
        private void InvoiceStatusSerializeHandler(Utf8JsonWriter writer, global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // The string overload writes the JSON literal null when the value is null, so the
            // property is always present.
            writer.WriteString(PropName_invoiceNumber, value.InvoiceNumber);
            writer.WriteString(PropName_ksefReferenceNumber, value.KsefReferenceNumber);
            writer.WritePropertyName(PropName_acquisitionTimestamp);
            // The NullableDateTime info writes null when the timestamp has no value, and an ISO
            // 8601 string otherwise. The property name is always emitted.
            JsonSerializer.Serialize(writer, value.AcquisitionTimestamp, NullableDateTime);
            writer.WriteEndObject();
        }
        #endregion
        #region invoice-subject
        /// <summary>
        ///   Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceSubject> InvoiceSubject
        {
            // Cached the same way as InvoiceStatus. The InvoiceQueryParamsRange writer reads this
            // property for every Subject it writes.
            get => this._InvoiceSubject ??= (JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceSubject>)this.Options.GetTypeInfo(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceSubject));
        }

        /// <summary>
        /// Enum metadata has no properties: it is value info around a single converter.
        /// </summary>
        private JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceSubject> Create_InvoiceSubject(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceSubject>(options, out JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceSubject> jsonTypeInfo))
            {
                // Without a runtime converter, the library's default enum converter is used, which
                // writes and reads the underlying number. A name is written only if the options
                // register a converter that the branch above picks up.
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceSubject>(options,JsonMetadataServices.GetEnumConverter<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceSubject>(options));
            }
            // Set after the branch, so both the converter path and the default path are attributed
            // to this context.
            jsonTypeInfo.OriginatingResolver = this;

            return jsonTypeInfo;
        }
        #endregion
        #region invoice-type
        /// <summary>
        ///   Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceType> InvoiceType
        {
            // Cached on first access. Before that, the cast requires the resolver to return typed
            // metadata for InvoiceType.
            get => this._InvoiceType ??= (JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceType>)this.Options.GetTypeInfo(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceType));
        }

        /// <summary>
        /// Same shape as Create_InvoiceSubject: a converter for InvoiceType registered at runtime
        /// in the options is preferred, and the default enum converter is the fallback.
        /// </summary>
        private JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceType> Create_InvoiceType(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceType>(options, out JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceType> jsonTypeInfo))
            {
                // Default enum handling writes each InvoiceType as its number, so changing a
                // member's numeric value changes the JSON that is produced.
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceType>(options,JsonMetadataServices.GetEnumConverter<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceType>(options));
            }
            jsonTypeInfo.OriginatingResolver = this;

            return jsonTypeInfo;
        }
        #endregion
        #region invoice-type-array
        /// <summary>
        ///   Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceType[]> InvoiceTypeArray
        {
            // Resolved and cached like the other properties. The cast requires the resolver to
            // return typed metadata for the InvoiceType array.
            get => this._InvoiceTypeArray ??= (JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceType[]>)this.Options.GetTypeInfo(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceType[]));
        }

        #endregion
    }
}
#pragma warning restore CS8765
