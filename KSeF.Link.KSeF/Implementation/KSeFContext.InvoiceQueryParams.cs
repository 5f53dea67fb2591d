/*
 * Supplies System.Text.Json source-generation metadata and fast-path writers for three invoice
 * query parameter types on the shared KSeFContext. Each public JsonTypeInfo property caches the
 * metadata it gets from Options, and Options calls back into the matching Create_ method the first
 * time a type is requested. Each Create_ method prefers a converter registered at runtime in the
 * options. Otherwise it builds object metadata that pairs a parameterless creator and property
 * accessors, used for reading, with a hand-written serialize handler that emits a fixed property
 * order.
 */
using KSeF.Link.Abstraction.KSeF.Models.Invoice;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace KSeF.Link.KSeF.Implementation
{
    public partial class KSeFContext : JsonSerializerContext
    {
        /// <summary>
        /// Writes a detail query as a single JSON object, or as JSON null when the value is null.
        /// Keys come out in a fixed order: the detail fields first, then the invoicing date range,
        /// then subject and paging. Nested values go through the context's own type infos, so
        /// options such as converters and naming still apply to them.
        /// </summary>
        private void SerializeInvoiceQueryParamsDetail(Utf8JsonWriter writer, InvoiceQueryParamsDetail value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WritePropertyName(PropName_amountFrom);
            // Passing the NullableDecimal type info writes a missing amount as JSON null rather
            // than leaving the key out; the other nullable members in this method behave the same
            // way.
            JsonSerializer.Serialize(writer, value.AmountFrom, NullableDecimal);
            writer.WritePropertyName(PropName_amountTo);
            JsonSerializer.Serialize(writer, value.AmountTo, NullableDecimal);
            writer.WritePropertyName(PropName_amountType);
            JsonSerializer.Serialize(writer, value.AmountType, AmountType);
            writer.WritePropertyName(PropName_currencyCodes);
            // The currency-code and invoice-type lists go through dedicated list writers in the
            // context instead of JsonSerializer, keeping the whole object on the fast path.
            SerializeListCurrencyCode(writer, value.CurrencyCodes);
            writer.WritePropertyName(PropName_faP17Annotation);
            JsonSerializer.Serialize(writer, value.FaP17Annotation, NullableBoolean);
            // When the string is null, Utf8JsonWriter.WriteString writes the key with a JSON null
            // value, so all string keys are present in every output.
            writer.WriteString(PropName_invoiceNumber, value.InvoiceNumber);
            writer.WritePropertyName(PropName_invoiceTypes);
            SerializeListInvoiceType(writer, value.InvoiceTypes);
            writer.WriteString(PropName_ksefReferenceNumber, value.KsefReferenceNumber);
            writer.WriteString(PropName_subjectBy, value.SubjectBy);
            writer.WriteString(PropName_subjectTo, value.SubjectTo);
            // The date range and paging members are read through casts to InvoiceQueryParamsRange
            // and InvoiceQueryParamsBase, so these keys use whatever members those types declare.
            // Dates are written in the writer's ISO 8601 round-trip format.
            writer.WriteString(PropName_invoicingDateFrom, ((InvoiceQueryParamsRange)value).InvoicingDateFrom);
            writer.WriteString(PropName_invoicingDateTo, ((InvoiceQueryParamsRange)value).InvoicingDateTo);
            writer.WritePropertyName(PropName_subject);
            JsonSerializer.Serialize(writer, ((InvoiceQueryParamsBase)value).Subject, InvoiceSubject);
            writer.WriteNumber(PropName_pageSkip, ((InvoiceQueryParamsBase)value).PageSkip);
            writer.WriteNumber(PropName_pageSize, ((InvoiceQueryParamsBase)value).PageSize);
            writer.WriteNumber(PropName_pageLimit, ((InvoiceQueryParamsBase)value).PageLimit);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Resolves the type info lazily on first access and caches it in the backing field. The
        /// cache has no lock, so two threads racing on first use may each resolve it, and the later
        /// assignment wins.
        /// </summary>
        public JsonTypeInfo<InvoiceQueryParamsIncremental> InvoiceQueryParamsIncremental => _InvoiceQueryParamsIncremental ?? (_InvoiceQueryParamsIncremental = (JsonTypeInfo<InvoiceQueryParamsIncremental>)Options.GetTypeInfo(typeof(InvoiceQueryParamsIncremental)));
        /// <summary>
        /// Builds the metadata that Options uses for InvoiceQueryParamsIncremental. When a runtime
        /// custom converter applies to this type, the converter-backed info from
        /// TryGetTypeInfoForRuntimeCustomConverter is returned as is, and the fast-path handler
        /// below is not used.
        /// </summary>
        private JsonTypeInfo<InvoiceQueryParamsIncremental> Create_InvoiceQueryParamsIncremental(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<InvoiceQueryParamsIncremental>(options, out JsonTypeInfo<InvoiceQueryParamsIncremental> jsonTypeInfo))
            {
                // There is no parameterized constructor creator, so reading builds the object with
                // new() and then assigns each property through the setters from the property
                // initializer.
                JsonObjectInfoValues<InvoiceQueryParamsIncremental> objectInfo = new JsonObjectInfoValues<InvoiceQueryParamsIncremental>
                {
                    ObjectCreator = () => new InvoiceQueryParamsIncremental(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (JsonSerializerContext _) => Create_InvoiceQueryParamsIncremental_PropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = SerializeInvoiceQueryParamsIncremental
                };
                // A NumberHandling of null leaves number handling to the options instead of
                // setting a type-level override.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            // Set on both branches so the returned info records this context as the resolver that
            // produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Returns the six properties in the order that SerializeInvoiceQueryParamsIncremental
        /// writes them: the two acquisition timestamps first, then subject and the three paging
        /// integers. The first two are declared on InvoiceQueryParamsIncremental, and the last four
        /// are marked as declared on InvoiceQueryParamsBase. Each getter and setter casts the boxed
        /// object back to InvoiceQueryParamsIncremental, so the delegates only work on instances of
        /// that type or of a type derived from it.
        /// </summary>
        private static JsonPropertyInfo[] Create_InvoiceQueryParamsIncremental_PropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] array = new JsonPropertyInfo[6]
            {
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<DateTime>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(InvoiceQueryParamsIncremental),
                    Converter = null,
                    Getter = (object obj) => ((InvoiceQueryParamsIncremental)obj).AcquisitionTimestampThresholdFrom,
                    Setter = delegate(object obj, DateTime value)
                    {
                        ((InvoiceQueryParamsIncremental)obj).AcquisitionTimestampThresholdFrom = value;
                    },
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "acquisitionTimestampThresholdFrom",
                    JsonPropertyName = null
                }),
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<DateTime>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(InvoiceQueryParamsIncremental),
                    Converter = null,
                    Getter = (object obj) => ((InvoiceQueryParamsIncremental)obj).AcquisitionTimestampThresholdTo,
                    Setter = delegate(object obj, DateTime value)
                    {
                        ((InvoiceQueryParamsIncremental)obj).AcquisitionTimestampThresholdTo = value;
                    },
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "acquisitionTimestampThresholdTo",
                    JsonPropertyName = null
                }),
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<InvoiceSubject>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(InvoiceQueryParamsBase),
                    Converter = null,
                    Getter = (object obj) => ((InvoiceQueryParamsIncremental)obj).Subject,
                    Setter = delegate(object obj, InvoiceSubject value)
                    {
                        ((InvoiceQueryParamsIncremental)obj).Subject = value;
                    },
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "subject",
                    JsonPropertyName = null
                }),
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(InvoiceQueryParamsBase),
                    Converter = null,
                    Getter = (object obj) => ((InvoiceQueryParamsIncremental)obj).PageSkip,
                    Setter = delegate(object obj, int value)
                    {
                        ((InvoiceQueryParamsIncremental)obj).PageSkip = value;
                    },
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "pageSkip",
                    JsonPropertyName = null
                }),
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(InvoiceQueryParamsBase),
                    Converter = null,
                    Getter = (object obj) => ((InvoiceQueryParamsIncremental)obj).PageSize,
                    Setter = delegate(object obj, int value)
                    {
                        ((InvoiceQueryParamsIncremental)obj).PageSize = value;
                    },
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "pageSize",
                    JsonPropertyName = null
                }),
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(InvoiceQueryParamsBase),
                    Converter = null,
                    Getter = (object obj) => ((InvoiceQueryParamsIncremental)obj).PageLimit,
                    Setter = delegate(object obj, int value)
                    {
                        ((InvoiceQueryParamsIncremental)obj).PageLimit = value;
                    },
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "pageLimit",
                    JsonPropertyName = null
                })
            };
            // The array is built again on each call. The lambda passed as
            // PropertyMetadataInitializer calls this method only when the metadata first needs its
            // properties.
            return array;
        }
        /// <summary>
        /// Fast-path writer for incremental queries. It writes JSON null for a null value;
        /// otherwise it writes an object with exactly six keys, with no nesting except the subject.
        /// </summary>
        private void SerializeInvoiceQueryParamsIncremental(Utf8JsonWriter writer, InvoiceQueryParamsIncremental value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            // The DateTime values are written with the writer's ISO 8601 formatting. A default
            // DateTime still produces a value and is not left out.
            writer.WriteString(PropName_acquisitionTimestampThresholdFrom, value.AcquisitionTimestampThresholdFrom);
            writer.WriteString(PropName_acquisitionTimestampThresholdTo, value.AcquisitionTimestampThresholdTo);
            writer.WritePropertyName(PropName_subject);
            // Subject is written through the InvoiceSubject type info, so its own converter or
            // fast path decides its shape, including null.
            JsonSerializer.Serialize(writer, ((InvoiceQueryParamsBase)value).Subject, InvoiceSubject);
            writer.WriteNumber(PropName_pageSkip, ((InvoiceQueryParamsBase)value).PageSkip);
            writer.WriteNumber(PropName_pageSize, ((InvoiceQueryParamsBase)value).PageSize);
            writer.WriteNumber(PropName_pageLimit, ((InvoiceQueryParamsBase)value).PageLimit);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Same lazy, lock-free caching as the incremental property, backed by its own field.
        /// </summary>
        public JsonTypeInfo<InvoiceQueryParamsRange> InvoiceQueryParamsRange => _InvoiceQueryParamsRange ?? (_InvoiceQueryParamsRange = (JsonTypeInfo<InvoiceQueryParamsRange>)Options.GetTypeInfo(typeof(InvoiceQueryParamsRange)));
        /// <summary>
        /// Follows the same steps as Create_InvoiceQueryParamsIncremental, but wires in the
        /// range-specific property initializer and serialize handler.
        /// </summary>
        private JsonTypeInfo<InvoiceQueryParamsRange> Create_InvoiceQueryParamsRange(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<InvoiceQueryParamsRange>(options, out JsonTypeInfo<InvoiceQueryParamsRange> jsonTypeInfo))
            {
                JsonObjectInfoValues<InvoiceQueryParamsRange> objectInfo = new JsonObjectInfoValues<InvoiceQueryParamsRange>
                {
                    ObjectCreator = () => new InvoiceQueryParamsRange(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (JsonSerializerContext _) => InvoiceQueryParamsRangePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = InvoiceQueryParamsRangeSerializeHandler
                };
                // Also leaves number handling to the options, matching the incremental type.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            // Returns either the converter-backed info or the newly built object info, with this
            // context set as the originating resolver in both cases.
            return jsonTypeInfo;
        }
    }
}
