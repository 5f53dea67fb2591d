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

    public static KSeFContext Default { get; } = new KSeFContext(new JsonSerializerOptions(s_defaultOptions));

    public KSeFContext(JsonSerializerOptions options) : base(options) { }

    protected override JsonSerializerOptions? GeneratedSerializerOptions { get; } = s_defaultOptions;

    public override JsonTypeInfo? GetTypeInfo(Type type)
    {
        Options.TryGetTypeInfo(type, out JsonTypeInfo? typeInfo);
        return typeInfo;
    }

    // Serves the checked-in metadata only for the types whose checked-in code matches today's models;
    // null for all else, so a Combine-d resolver (ClientBase) falls back to reflection.
    JsonTypeInfo? IJsonTypeInfoResolver.GetTypeInfo(Type type, JsonSerializerOptions options)
    {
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
        return null;
    }

    // Metadata from a converter in the options wins over the checked-in metadata.
    private static bool TryGetTypeInfoForRuntimeCustomConverter<T>(JsonSerializerOptions options, out JsonTypeInfo<T> jsonTypeInfo)
    {
        JsonConverter? converter = options.Converters.FirstOrDefault(c => c.CanConvert(typeof(T)));
        if (converter is JsonConverterFactory factory) converter = factory.CreateConverter(typeof(T), options);
        jsonTypeInfo = converter is null ? null! : JsonMetadataServices.CreateValueInfo<T>(options, converter);
        return converter is not null;
    }

    // Backing fields of the typed properties.
    private JsonTypeInfo<bool>? my; private JsonTypeInfo<bool?>? mz; private JsonTypeInfo<byte[]>? na;
    private JsonTypeInfo<decimal>? nb; private JsonTypeInfo<decimal?>? nc; private JsonTypeInfo<KSeFEnvironment>? nd;
    private JsonTypeInfo<Credential>? ne; private JsonTypeInfo<InvoiceHeader[]>? nq;
    private JsonTypeInfo<InvoiceQueryParamsDetail>? nr; private JsonTypeInfo<InvoiceQueryParamsIncremental>? ns;
    private JsonTypeInfo<InvoiceQueryParamsRange>? nt; private JsonTypeInfo<InvoiceStatus>? nu;
    private JsonTypeInfo<InvoiceSubject>? nv; private JsonTypeInfo<InvoiceType>? nw;
    private JsonTypeInfo<InvoiceType[]>? nx; private JsonTypeInfo<CredentialPermissionRequests>? ob;
    private JsonTypeInfo<AuthChallengeResponse>? oc; private JsonTypeInfo<CredentialQueryResponse>? od;
    private JsonTypeInfo<InvoiceStatusResponse>? of; private JsonTypeInfo<InvoiceVisibilityResponse>? og;
    private JsonTypeInfo<PaymentIdentifierResponse>? oi; private JsonTypeInfo<SessionResponse>? ok;
    private JsonTypeInfo<TokenResponse>? ol; private JsonTypeInfo<Role>? om; private JsonTypeInfo<RoleDetails>? oo;
    private JsonTypeInfo<RoleDetails[]>? op; private JsonTypeInfo<KSeFLinkException>? oq;
    private JsonTypeInfo<ContextName>? ou; private JsonTypeInfo<CredentialAlter>? ov;
    private JsonTypeInfo<CredentialQueryCriteriaAll>? ow; private JsonTypeInfo<CredentialQueryCriteriaBase>? ox;
    private JsonTypeInfo<InvoiceHideRequest>? pg; private JsonTypeInfo<InvoicePayload>? ph;
    private JsonTypeInfo<InitSessionResponse>? qc; private JsonTypeInfo<IEnumerable<RoleDetails>>? qd;
    private JsonTypeInfo<IEnumerable<ExceptionDetail>>? qe; private JsonTypeInfo<IDictionary>? qf;
    private JsonTypeInfo<DateTime>? qg;

    // Property names the serialize handlers write.
    private static JsonEncodedText E(string name) => JsonEncodedText.Encode(name);
    private static readonly JsonEncodedText qt = E("type"), qu = E("identifier"), rc = E("rolesMask"),
        rk = E("invoiceReferenceNumber"), rl = E("ksefReferenceNumber"), rm = E("invoiceHash"),
        rn = E("invoicingDate"), ro = E("acquisitionTimestamp"), rp = E("subjectBy"), rq = E("subjectTo"),
        rr = E("net"), rs = E("vat"), rt = E("gross"), ru = E("currency"), rv = E("amountFrom"), rw = E("amountTo"),
        rx = E("amountType"), ry = E("currencyCodes"), rz = E("faP17Annotation"), sa = E("invoiceNumber"),
        sb = E("invoiceTypes"), sc = E("invoicingDateFrom"), sd = E("invoicingDateTo"), se = E("subject"),
        sf = E("pageSkip"), sg = E("pageSize"), sh = E("pageLimit"), si = E("acquisitionTimestampThresholdFrom"),
        sj = E("acquisitionTimestampThresholdTo"), so = E("issuedToIdentifier"), sp = E("issuedToName"),
        sq = E("permission"), sr = E("permissionParams"), ss = E("credentialTypeResultType"), st = E("challenge"),
        su = E("timestamp"), sv = E("referenceNumber"), sw = E("processingCode"), sx = E("processingDescription"),
        sy = E("elementReferenceNumber"), sz = E("internalIdentifier"), ta = E("upo"), tb = E("octetStream"),
        td = E("pageOffset"), te = E("numberOfElements"), tf = E("invoiceHeaderList"), tg = E("invoiceStatus"),
        tm = E("ksefReferenceNumberList"), to = E("sessionToken"), tp = E("encryption"), tq = E("lastUsed"),
        tr = E("authorisationToken"), ts = E("roleType"), tt = E("roleDescription"), tu = E("startTimestamp"),
        tv = E("credentialsAssignmentType"), tw = E("roleAssigningAuthorIdentifier"), ui = E("credentialsRoleList"),
        uj = E("type"), uk = E("fullName"), ul = E("credentialsIdentifier"), um = E("queryCredentialsScopeResultType"),
        un = E("queryCredentialsTypeResultType"), ur = E("timestamp"), us = E("referenceNumber"),
        vd = E("hidingCancelationReason"), ve = E("ksefReferenceNumber"), vf = E("hidingReason"),
        vg = E("invoiceBody"), vh = E("encryptedInvoiceHash"), vi = E("encryptedInvoiceBody"), wm = E("exception"),
        wn = E("sessionToken");

    // Typed properties the handlers use that have no checked-in factory.
    public JsonTypeInfo<DateTime?> NullableDateTime => Reflected<DateTime?>();
    public JsonTypeInfo<int?> NullableInt32 => Reflected<int?>();
    public JsonTypeInfo<AmountType> AmountType => Reflected<AmountType>();
    public JsonTypeInfo<CredentialPermission> CredentialPermission => Reflected<CredentialPermission>();

    private static JsonTypeInfo<T> Reflected<T>() => (JsonTypeInfo<T>)s_reflectionOptions.GetTypeInfo(typeof(T));
    private static void Reflect<T>(Utf8JsonWriter writer, T value) => JsonSerializer.Serialize(writer, value, Reflected<T>());

    // Property metadata the checked-in code calls but does not hold: each public property as reflection finds it.
    private static JsonPropertyInfo[] InvoiceVisibilityResponsePropInit(JsonSerializerOptions options)
        => typeof(InvoiceVisibilityResponse).GetProperties().Select(p => (JsonPropertyInfo)typeof(KSeFContext)
            .GetMethod(nameof(PropertyOf), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!
            .MakeGenericMethod(p.PropertyType).Invoke(null, [options, p])!).ToArray();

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
    private void EncryptionSerializeHandler(Utf8JsonWriter writer, Encryption? value) => Reflect(writer, value);
    private void TokenResponseSerializeHandler(Utf8JsonWriter writer, TokenResponse? value) => Reflect(writer, value);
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
    private static JsonPropertyInfo[] InvoiceQueryParamsDetailPropInit(JsonSerializerOptions options) => [];
    private static JsonPropertyInfo[] KSeFLinkExceptionPropInit(JsonSerializerOptions options) => [];
    private static JsonPropertyInfo[] PaymentIdentifierResponsePropInit(JsonSerializerOptions options) => [];
    private static JsonParameterInfoValues[] InvoicePayloadCtorParamInit() => [];
}

// Hidden strings of the generated code: the key's decimal digits.
internal static class o
{
    public static string fr(int key) => key.ToString(CultureInfo.InvariantCulture);
}

// Members the checked-in metadata reads and writes that today's models do not have: read as default, writes dropped.
internal static class KSeFContextModelMembers
{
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

    extension(InvoiceQueryCriteriaRange criteria)
    {
        public DateTime AcquisitionTimestampFrom { get => default; set { } }
        public DateTime AcquisitionTimestampTo { get => default; set { } }
    }

    extension(InvoiceQueryCriteriaBase criteria)
    {
        public string? DateRangeType { get => default; set { } }
    }
}
