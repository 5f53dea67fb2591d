/*
 * Supplies System.Text.Json metadata by mixing checked-in per-type metadata with reflection. The
 * explicit IJsonTypeInfoResolver.GetTypeInfo hands out checked-in metadata for a fixed list of
 * types and null for every other type, so a resolver combined after it takes over. The public
 * GetTypeInfo override goes through Options, which asks the resolver those options carry. The
 * checked-in code calls helpers defined here: serialize handlers and typed properties that defer
 * to reflection metadata built on s_reflectionOptions, property initializers, and the extension
 * members in KSeFContextModelMembers. s_defaultOptions is the shared base that s_reflectionOptions
 * and Default each copy.
 */
using System.Collections;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Credential;
using KSeF.Link.Abstraction.KSeF.Models.Invoice;
using KSeF.Link.Abstraction.KSeF.Models.Requests;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.Abstraction.Link;
using KSeF.Link.KSeF.REST.Models;
using KSeF.Link.KSeF.REST.Responses;
using ExceptionDetail = KSeF.Link.KSeF.REST.Models.ExceptionDetail;
using Role = KSeF.Link.Abstraction.KSeF.Models.Role;

namespace KSeF.Link.KSeF.Implementation;

// The generator's main part, written by hand: the generator is off for this project (see the csproj),
// and the checked-in KSeFContext files hold its output, which calls what follows.
public partial class KSeFContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    // Mirrors the JsonSourceGenerationOptions of KSeFContext.Options.cs.
    private static readonly JsonSerializerOptions s_defaultOptions = new()
    {
        WriteIndented = true,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        AllowTrailingCommas = true
    };

    // Reflection metadata under the same options, for what the checked-in code has no factory or writer for.
    private static readonly JsonSerializerOptions s_reflectionOptions = new(s_defaultOptions) { TypeInfoResolver = new DefaultJsonTypeInfoResolver() };

    /// <summary>
    /// Default gets a fresh copy of s_defaultOptions because the base constructor ties the options
    /// it is given to this context; s_defaultOptions itself, which s_reflectionOptions copies,
    /// stays unbound, and the copy still carries the settings GeneratedSerializerOptions reports.
    /// </summary>
    public static KSeFContext Default { get; } = new KSeFContext(new JsonSerializerOptions(s_defaultOptions));

    public KSeFContext(JsonSerializerOptions options) : base(options) { }

    /// <summary>
    /// The base class compares these with the options in use to decide whether the checked-in
    /// fast-path writers may run; options copied from s_defaultOptions match, while options with a
    /// differing setting use the metadata path.
    /// </summary>
    protected override JsonSerializerOptions? GeneratedSerializerOptions { get; } = s_defaultOptions;

    public override JsonTypeInfo? GetTypeInfo(Type type)
    {
        // Options.TryGetTypeInfo asks the resolver set on Options (for Default, this context,
        // ending in the explicit GetTypeInfo below) and leaves typeInfo null when nothing serves
        // the type, so an unserved type returns null instead of throwing.
        Options.TryGetTypeInfo(type, out JsonTypeInfo? typeInfo);
        return typeInfo;
    }

    // Serves the checked-in metadata only for the types whose checked-in code matches today's models;
    // null for all else, so a Combine-d resolver (ClientBase) falls back to reflection.
    JsonTypeInfo? IJsonTypeInfoResolver.GetTypeInfo(Type type, JsonSerializerOptions options)
    {
        // Types are matched by exact Type equality, top to bottom, so only the listed types get
        // checked-in metadata: a List<RoleDetails> does not match IEnumerable<RoleDetails>, and a
        // class derived from InvoicePayload does not match InvoicePayload, so both get null.
        if (type == typeof(bool)) return Create_Boolean(options);
        if (type == typeof(bool?)) return Create_Nullable_Boolean(options);
        if (type == typeof(byte[])) return Create_ByteArray(options);
        if (type == typeof(decimal)) return Create_Decimal(options);
        if (type == typeof(decimal?)) return Create_Nullable_Decimal(options);
        if (type == typeof(DateTime)) return Create_DateTime(options);
        if (type == typeof(IDictionary)) return Create_IDictionary(options);
        if (type == typeof(KSeFEnvironment)) return Create_KSeFEnvironment(options);
        if (type == typeof(CredentialPermissionRequests)) return Create_CredentialPermissionRequests(options);
        if (type == typeof(AuthChallengeResponse)) return Create_AuthChallengeResponse(options);
        if (type == typeof(InvoiceStatusResponse)) return Create_InvoiceStatusResponse(options);
        if (type == typeof(InvoiceVisibilityResponse)) return Create_InvoiceVisibilityResponse(options);
        // Role is the KSeF.Link.Abstraction.KSeF.Models.Role named by the using alias at the top;
        // likewise ExceptionDetail below is the REST model type.
        if (type == typeof(Role)) return Create_Abstraction_KSeF_Models_Role(options);
        if (type == typeof(RoleDetails)) return Create_Abstraction_KSeF_Models_RoleDetails(options);
        if (type == typeof(RoleDetails[])) return Create_RoleDetailsArray(options);
        if (type == typeof(IEnumerable<RoleDetails>)) return Create_IEnumerableRoleDetails(options);
        if (type == typeof(InvoiceHeader[])) return CreateInvoiceHeaderArrayTypeInfo(options);
        if (type == typeof(InvoiceQueryParamsIncremental)) return Create_InvoiceQueryParamsIncremental(options);
        if (type == typeof(InvoiceQueryParamsRange)) return Create_InvoiceQueryParamsRange(options);
        if (type == typeof(InvoiceStatus)) return Create_InvoiceStatus(options);
        if (type == typeof(InvoiceSubject)) return Create_InvoiceSubject(options);
        if (type == typeof(InvoiceType)) return Create_InvoiceType(options);
        if (type == typeof(ContextName)) return Create_ContextName(options);
        if (type == typeof(CredentialAlter)) return Create_CredentialAlter(options);
        if (type == typeof(CredentialQueryCriteriaAll)) return Create_CredentialQueryCriteriaAll(options);
        if (type == typeof(InvoiceHideCancelationRequest)) return Create_InvoiceHideCancelationRequest(options);
        if (type == typeof(InvoiceHideRequest)) return Create_InvoiceHideRequest(options);
        if (type == typeof(InvoicePayload)) return Create_InvoicePayload(options);
        if (type == typeof(IEnumerable<ExceptionDetail>)) return Create_IEnumerableExceptionDetail(options);
        if (type == typeof(ExceptionResponse)) return Create_ExceptionResponse(options);
        if (type == typeof(InitSessionResponse)) return Create_InitSessionResponse(options);
        // Types such as Credential, SessionResponse or TokenResponse, which have backing fields
        // below but no entry above, reach this line, so their contracts come from whichever
        // resolver follows this one.
        return null;
    }

    // Metadata from a converter in the options wins over the checked-in metadata.
    private static bool TryGetTypeInfoForRuntimeCustomConverter<T>(JsonSerializerOptions options, out JsonTypeInfo<T> jsonTypeInfo)
    {
        // Only converters registered on options are consulted: the first whose CanConvert accepts
        // T wins, and a factory is expanded to the converter it makes for T. With a
        // JsonStringEnumConverter registered and T an enum, the result is value metadata wrapping
        // that enum's converter; with no match, jsonTypeInfo is null and false tells the caller to
        // keep its own metadata.
        JsonConverter? converter = options.Converters.FirstOrDefault(c => c.CanConvert(typeof(T)));
        if (converter is JsonConverterFactory factory) converter = factory.CreateConverter(typeof(T), options);
        jsonTypeInfo = converter is null ? null! : JsonMetadataServices.CreateValueInfo<T>(options, converter);
        return converter is not null;
    }

    // Backing fields of the typed properties.
    private JsonTypeInfo<bool>? _Boolean; private JsonTypeInfo<bool?>? _NullableBoolean; private JsonTypeInfo<byte[]>? _ByteArray;
    /// <summary>
    /// These are lazily filled caches for typed properties; several hold types that the explicit
    /// GetTypeInfo above does not serve.
    /// </summary>
    private JsonTypeInfo<decimal>? _Decimal; private JsonTypeInfo<decimal?>? _NullableDecimal; private JsonTypeInfo<KSeFEnvironment>? _KSeFEnvironment;
    private JsonTypeInfo<Credential>? _Credential; private JsonTypeInfo<InvoiceHeader[]>? _InvoiceHeaderArray;
    private JsonTypeInfo<InvoiceQueryParamsDetail>? _InvoiceQueryParamsDetail; private JsonTypeInfo<InvoiceQueryParamsIncremental>? _InvoiceQueryParamsIncremental;
    private JsonTypeInfo<InvoiceQueryParamsRange>? _InvoiceQueryParamsRange; private JsonTypeInfo<InvoiceStatus>? _InvoiceStatus;
    private JsonTypeInfo<InvoiceSubject>? _InvoiceSubject; private JsonTypeInfo<InvoiceType>? _InvoiceType;
    private JsonTypeInfo<InvoiceType[]>? _InvoiceTypeArray; private JsonTypeInfo<CredentialPermissionRequests>? _CredentialPermissionRequests;
    private JsonTypeInfo<AuthChallengeResponse>? _AuthChallengeResponse; private JsonTypeInfo<CredentialQueryResponse>? _CredentialQueryResponse;
    private JsonTypeInfo<InvoiceStatusResponse>? _InvoiceStatusResponse; private JsonTypeInfo<InvoiceVisibilityResponse>? _InvoiceVisibilityResponse;
    private JsonTypeInfo<PaymentIdentifierResponse>? _PaymentIdentifierResponse; private JsonTypeInfo<SessionResponse>? _SessionResponse;
    private JsonTypeInfo<TokenResponse>? _TokenResponse; private JsonTypeInfo<Role>? _Role; private JsonTypeInfo<RoleDetails>? _RoleDetails;
    private JsonTypeInfo<RoleDetails[]>? _RoleDetailsArray; private JsonTypeInfo<KSeFLinkException>? _KSeFLinkException;
    private JsonTypeInfo<ContextName>? _ContextName; private JsonTypeInfo<CredentialAlter>? _CredentialAlter;
    private JsonTypeInfo<CredentialQueryCriteriaAll>? _CredentialQueryCriteriaAll; private JsonTypeInfo<CredentialQueryCriteriaBase>? _CredentialQueryCriteriaBase;
    private JsonTypeInfo<InvoiceHideRequest>? _InvoiceHideRequest; private JsonTypeInfo<InvoicePayload>? _InvoicePayload;
    private JsonTypeInfo<InitSessionResponse>? _InitSessionResponse; private JsonTypeInfo<IEnumerable<RoleDetails>>? _IEnumerableRoleDetails;
    private JsonTypeInfo<IEnumerable<ExceptionDetail>>? _IEnumerableExceptionDetail; private JsonTypeInfo<IDictionary>? _IDictionary;
    private JsonTypeInfo<DateTime>? _DateTime;

    // Property names the serialize handlers write.
    private static JsonEncodedText E(string name) => JsonEncodedText.Encode(name);
    /// <summary>
    /// Names are encoded once so a handler writes them without escaping them again. They are
    /// already camelCase, matching the naming policy in s_defaultOptions, so handler output agrees
    /// with policy-named output.
    /// </summary>
    private static readonly JsonEncodedText PropName_type = E("type"), PropName_identifier = E("identifier"),
        PropName_rolesMask = E("rolesMask"), PropName_invoiceReferenceNumber = E("invoiceReferenceNumber"),
        PropName_ksefReferenceNumber = E("ksefReferenceNumber"), PropName_invoiceHash = E("invoiceHash"),
        PropName_invoicingDate = E("invoicingDate"), PropName_acquisitionTimestamp = E("acquisitionTimestamp"),
        PropName_subjectBy = E("subjectBy"), PropName_subjectTo = E("subjectTo"), PropName_net = E("net"),
        PropName_vat = E("vat"), PropName_gross = E("gross"), PropName_currency = E("currency"),
        PropName_amountFrom = E("amountFrom"), PropName_amountTo = E("amountTo"),
        PropName_amountType = E("amountType"), PropName_currencyCodes = E("currencyCodes"),
        PropName_faP17Annotation = E("faP17Annotation"), PropName_invoiceNumber = E("invoiceNumber"),
        PropName_invoiceTypes = E("invoiceTypes"), PropName_invoicingDateFrom = E("invoicingDateFrom"),
        PropName_invoicingDateTo = E("invoicingDateTo"), PropName_subject = E("subject"),
        PropName_pageSkip = E("pageSkip"), PropName_pageSize = E("pageSize"), PropName_pageLimit = E("pageLimit"),
        PropName_acquisitionTimestampThresholdFrom = E("acquisitionTimestampThresholdFrom"),
        PropName_acquisitionTimestampThresholdTo = E("acquisitionTimestampThresholdTo"),
        PropName_issuedToIdentifier = E("issuedToIdentifier"), PropName_issuedToName = E("issuedToName"),
        PropName_permission = E("permission"), PropName_permissionParams = E("permissionParams"),
        PropName_credentialTypeResultType = E("credentialTypeResultType"), PropName_challenge = E("challenge"),
        PropName_timestamp = E("timestamp"), PropName_referenceNumber = E("referenceNumber"),
        PropName_processingCode = E("processingCode"), PropName_processingDescription = E("processingDescription"),
        PropName_elementReferenceNumber = E("elementReferenceNumber"),
        PropName_internalIdentifier = E("internalIdentifier"), PropName_upo = E("upo"),
        PropName_octetStream = E("octetStream"), PropName_pageOffset = E("pageOffset"),
        PropName_numberOfElements = E("numberOfElements"), PropName_invoiceHeaderList = E("invoiceHeaderList"),
        PropName_invoiceStatus = E("invoiceStatus"), PropName_ksefReferenceNumberList = E("ksefReferenceNumberList"),
        PropName_sessionToken = E("sessionToken"), PropName_encryption = E("encryption"),
        PropName_lastUsed = E("lastUsed"), PropName_authorisationToken = E("authorisationToken"),
        PropName_roleType = E("roleType"), PropName_roleDescription = E("roleDescription"),
        PropName_startTimestamp = E("startTimestamp"),
        PropName_credentialsAssignmentType = E("credentialsAssignmentType"),
        PropName_roleAssigningAuthorIdentifier = E("roleAssigningAuthorIdentifier"),
        PropName_credentialsRoleList = E("credentialsRoleList"), PropName_fullName = E("fullName"),
        PropName_credentialsIdentifier = E("credentialsIdentifier"),
        PropName_queryCredentialsScopeResultType = E("queryCredentialsScopeResultType"),
        PropName_queryCredentialsTypeResultType = E("queryCredentialsTypeResultType"),
        PropName_hidingCancelationReason = E("hidingCancelationReason"), PropName_hidingReason = E("hidingReason"),
        PropName_invoiceBody = E("invoiceBody"), PropName_encryptedInvoiceHash = E("encryptedInvoiceHash"),
        PropName_encryptedInvoiceBody = E("encryptedInvoiceBody"), PropName_exception = E("exception");

    // Typed properties the handlers use that have no checked-in factory.
    public JsonTypeInfo<DateTime?> NullableDateTime => Reflected<DateTime?>();
    /// <summary>
    /// Unlike the cached properties, these have no backing field: each read calls Reflected and
    /// relies on s_reflectionOptions caching the metadata it builds.
    /// </summary>
    public JsonTypeInfo<int?> NullableInt32 => Reflected<int?>();
    public JsonTypeInfo<AmountType> AmountType => Reflected<AmountType>();
    public JsonTypeInfo<CredentialPermission> CredentialPermission => Reflected<CredentialPermission>();

    /// <summary>
    /// For typeof(T), GetTypeInfo returns a JsonTypeInfo&lt;T&gt;, so the cast holds, and the first
    /// call makes s_reflectionOptions read-only. The metadata comes from
    /// DefaultJsonTypeInfoResolver under the camelCase and null-skipping settings copied from
    /// s_defaultOptions.
    /// </summary>
    private static JsonTypeInfo<T> Reflected<T>() => (JsonTypeInfo<T>)s_reflectionOptions.GetTypeInfo(typeof(T));
    /// <summary>
    /// The contract is picked by the static T, so unless T's metadata declares polymorphism, a
    /// value of a type derived from T is written with T's members only; a null value is written as
    /// JSON null.
    /// </summary>
    private static void Reflect<T>(Utf8JsonWriter writer, T value) => JsonSerializer.Serialize(writer, value, Reflected<T>());

    // Property metadata the checked-in code calls but does not hold: each public property as reflection finds it.
    private static JsonPropertyInfo[] InvoiceVisibilityResponsePropInit(JsonSerializerOptions options)
        => typeof(InvoiceVisibilityResponse).GetProperties().Select(p => (JsonPropertyInfo)typeof(KSeFContext)
            .GetMethod(nameof(PropertyOf), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!
            .MakeGenericMethod(p.PropertyType).Invoke(null, [options, p])!).ToArray();

    /// <summary>
    /// InvoiceVisibilityResponsePropInit calls this through MakeGenericMethod with T set to the
    /// type of each property that GetProperties returns, so the cast in Getter matches that
    /// property. Every read and write then goes through PropertyInfo.GetValue and SetValue.
    /// </summary>
    private static JsonPropertyInfo PropertyOf<T>(JsonSerializerOptions options, System.Reflection.PropertyInfo property)
        => JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<T>
        {
            IsProperty = true,
            IsPublic = true,
            DeclaringType = property.DeclaringType!,
            PropertyName = property.Name,
            Getter = obj => (T)property.GetValue(obj)!,
            Setter = (obj, value) => property.SetValue(obj, value)
        });

    // Writers the checked-in code calls but does not hold: reflection metadata writes the value.
    private void InvoiceVisibilityResponseSerializeHandler(Utf8JsonWriter writer, InvoiceVisibilityResponse? value) => Reflect(writer, value);
    /// <summary>
    /// Each of these writers bypasses the checked-in metadata and hands the value to Reflect, so
    /// the output follows reflection metadata under s_reflectionOptions; for example, a null
    /// TokenResponse is written as null.
    /// </summary>
    private void EncryptionSerializeHandler(Utf8JsonWriter writer, Encryption? value) => Reflect(writer, value);
    private void TokenResponseSerializeHandler(Utf8JsonWriter writer, TokenResponse? value) => Reflect(writer, value);
    /// <summary>
    /// The generic writers take T from their checked-in call sites, and Reflect writes the value
    /// under that T's contract.
    /// </summary>
    private void Credential_Credential_Serialize<T>(Utf8JsonWriter writer, T value) => Reflect(writer, value);
    private void ExceptionDefinitionSerializeHandler<T>(Utf8JsonWriter writer, T value) => Reflect(writer, value);
    private void ExceptionDetailSerializeHandler<T>(Utf8JsonWriter writer, T value) => Reflect(writer, value);
    private void InvoiceHashDefinitionSerializeHandler<T>(Utf8JsonWriter writer, T value) => Reflect(writer, value);
    private void InvoiceHashSerializeHandler<T>(Utf8JsonWriter writer, T value) => Reflect(writer, value);
    private void PaymentIdentifierResponseSerializeHandler<T>(Utf8JsonWriter writer, T value) => Reflect(writer, value);
    private void SerializeListCurrencyCode<T>(Utf8JsonWriter writer, T value) => Reflect(writer, value);
    private void SerializeListInvoiceType<T>(Utf8JsonWriter writer, T value) => Reflect(writer, value);
    private void Serialize_KSeF_Link_KSeF_REST_Models_IdentifierDefinition<T>(Utf8JsonWriter writer, T value) => Reflect(writer, value);
    private void SessionTokenSerializeHandler<T>(Utf8JsonWriter writer, T value) => Reflect(writer, value);
    private void StringArraySerializeHandler<T>(Utf8JsonWriter writer, T value) => Reflect(writer, value);
    private void SubjectBySerializeHandler<T>(Utf8JsonWriter writer, T value) => Reflect(writer, value);
    private void WriteCredentialPermissionParams<T>(Utf8JsonWriter writer, T value) => Reflect(writer, value);
    private void WriteCredentialQueryResponse<T>(Utf8JsonWriter writer, T value) => Reflect(writer, value);
    private void WriteIdentifierDetails<T>(Utf8JsonWriter writer, T value) => Reflect(writer, value);
    private void WriteSubjectName<T>(Utf8JsonWriter writer, T value) => Reflect(writer, value);
    private void KSeFLinkExceptionSerializeHandler<T>(Utf8JsonWriter writer, T value) => Reflect(writer, value);

    // Initializers the checked-in code calls but does not hold; their types are not served (see GetTypeInfo above).
    private static JsonPropertyInfo[] CreateCredentialQueryResponseProperties(JsonSerializerOptions options) => [];
    /// <summary>
    /// An empty property list yields object metadata with no members, which writes {} and reads
    /// nothing back; the explicit GetTypeInfo returns none of these types, so their contracts come
    /// from a resolver after this one.
    /// </summary>
    private static JsonPropertyInfo[] InvoiceQueryParamsDetailPropInit(JsonSerializerOptions options) => [];
    private static JsonPropertyInfo[] KSeFLinkExceptionPropInit(JsonSerializerOptions options) => [];
    private static JsonPropertyInfo[] PaymentIdentifierResponsePropInit(JsonSerializerOptions options) => [];
    private static JsonParameterInfoValues[] InvoicePayloadCtorParamInit() => [];
}

// Hidden strings of the generated code: the key's decimal digits.
internal static class o
{
    /// <summary>
    /// Formats with the invariant culture, so the text does not follow the thread's culture:
    /// fr(1234) gives "1234" and fr(-7) gives "-7".
    /// </summary>
    public static string fr(int key) => key.ToString(CultureInfo.InvariantCulture);
}

// Members the checked-in metadata reads and writes that today's models do not have: read as default, writes dropped.
internal static class KSeFContextModelMembers
{
    /// <summary>
    /// On Credential, every getter here returns null and every setter discards its value, so
    /// checked-in metadata reading these members sees null and any JSON value bound to them is
    /// lost.
    /// </summary>
    extension(Credential credential)
    {
        public string? AccessKey { get => default; set { } }
        public IdentifierDetails? AuthorizedIdentifier { get => default; set { } }
        public RoleDetails[]? AuthorizedRoles { get => default; set { } }
        public Credential? Contractor { get => default; set { } }
        public string? CredentialType { get => default; set { } }
        public int? MaxUsageCount { get => default; set { } }
        public DateTime? ValidFrom { get => default; set { } }
        public DateTime? ValidTo { get => default; set { } }
    }

    /// <summary>
    /// The same pattern applies on InvoiceQueryCriteriaDetail; every member is nullable, so each
    /// reads as null.
    /// </summary>
    extension(InvoiceQueryCriteriaDetail criteria)
    {
        public string? Currency { get => default; set { } }
        public string[]? SellerNips { get => default; set { } }
        public bool? HasAttachment { get => default; set { } }
        public string[]? InvoicingModes { get => default; set { } }
        public string? KsefNumber { get => default; set { } }
        public SubjectByDefinition? SubjectBy { get => default; set { } }
        public SubjectToDefinition? SubjectTo { get => default; set { } }
    }

    /// <summary>
    /// These are non-nullable DateTime members, so default is DateTime.MinValue, not null, and a
    /// read yields that value instead of an absent one.
    /// </summary>
    extension(InvoiceQueryCriteriaRange criteria)
    {
        public DateTime AcquisitionTimestampFrom { get => default; set { } }
        public DateTime AcquisitionTimestampTo { get => default; set { } }
    }

    /// <summary>
    /// Declared on InvoiceQueryCriteriaBase, DateRangeType reads as null for any instance whose
    /// static type is or derives from it.
    /// </summary>
    extension(InvoiceQueryCriteriaBase criteria)
    {
        public string? DateRangeType { get => default; set { } }
    }
}
