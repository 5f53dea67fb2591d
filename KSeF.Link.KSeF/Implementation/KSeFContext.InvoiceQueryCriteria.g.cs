#nullable enable
#pragma warning disable CS8765

namespace KSeF.Link.KSeF.Implementation
{
    public partial class KSeFContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] InvoiceQueryCriteriaPropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
          global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] jsonPropertyInfo = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[16];
        var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).Type,
            Setter = null,
            IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
            PropertyName = o.fr(-219105308),
            JsonPropertyName = o.fr(-219109219),
        };
        jsonPropertyInfo[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);

        var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<decimal>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).AmountFrom,
            Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).AmountFrom = value,
            IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
            PropertyName = o.fr(-219105826),
            JsonPropertyName = o.fr(-219107650),
        };
        jsonPropertyInfo[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<decimal>>(options, info1);

        var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<decimal>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).AmountTo,
            Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).AmountTo = value,
            IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
            PropertyName = o.fr(-219105847),
            JsonPropertyName = o.fr(-219107671),
        };
        jsonPropertyInfo[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<decimal>>(options, info2);

        var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).Currency,
            Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).Currency = value,
            IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
            PropertyName = o.fr(-219105794),
            JsonPropertyName = o.fr(-219107746),
        };
        jsonPropertyInfo[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info3);

        var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string[]>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).SellerNips,
            Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).SellerNips = value,
            IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
            PropertyName = o.fr(-219105815),
            JsonPropertyName = o.fr(-219107767),
        };
        jsonPropertyInfo[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string[]>(options, info4);

        var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<bool>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).HasAttachment,
            Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).HasAttachment = value,
            IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
            PropertyName = o.fr(-219105915),
            JsonPropertyName = o.fr(-219107739),
        };
        jsonPropertyInfo[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<bool>>(options, info5);

        var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).InvoiceNumber,
            Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).InvoiceNumber = value,
            IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
            PropertyName = o.fr(-219105869),
            JsonPropertyName = o.fr(-219107821),
        };
        jsonPropertyInfo[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info6);

        var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string[]>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).InvoicingModes,
            Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).InvoicingModes = value,
            IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
            PropertyName = o.fr(-219105873),
            JsonPropertyName = o.fr(-219107825),
        };
        jsonPropertyInfo[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string[]>(options, info7);

        var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).KsefNumber,
            Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).KsefNumber = value,
            IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
            PropertyName = o.fr(-219105612),
            JsonPropertyName = o.fr(-219107549),
        };
        jsonPropertyInfo[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info8);

        var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::KSeF.Link.KSeF.REST.Models.SubjectByDefinition>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).SubjectBy!,
            Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).SubjectBy = value,
            IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
            PropertyName = o.fr(-219110882),
            JsonPropertyName = o.fr(-219107784),
        };
        jsonPropertyInfo[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::KSeF.Link.KSeF.REST.Models.SubjectByDefinition>(options, info9);

        var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::KSeF.Link.KSeF.REST.Models.SubjectToDefinition>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).SubjectTo!,
            Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaDetail)obj).SubjectTo = value,
            IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
            PropertyName = o.fr(-219110864),
            JsonPropertyName = o.fr(-219107800),
        };
        jsonPropertyInfo[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::KSeF.Link.KSeF.REST.Models.SubjectToDefinition>(options, info10);

        var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaRange),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaRange)obj).Type,
            Setter = null,
            IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
            PropertyName = o.fr(-219105308),
            JsonPropertyName = o.fr(-219109219),
        };
        jsonPropertyInfo[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info11);

        var info12 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaRange),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaRange)obj).AcquisitionTimestampFrom,
            Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaRange)obj).AcquisitionTimestampFrom = value,
            IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
            PropertyName = o.fr(-219105960),
            JsonPropertyName = o.fr(-219107880),
        };
        jsonPropertyInfo[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTime>(options, info12);

        var info13 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaRange),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaRange)obj).AcquisitionTimestampTo,
            Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaRange)obj).AcquisitionTimestampTo = value,
            IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
            PropertyName = o.fr(-219105936),
            JsonPropertyName = o.fr(-219107856),
        };
        jsonPropertyInfo[13] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTime>(options, info13);

        var info14 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaBase),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaBase)obj).Type,
            Setter = null,
            IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
            PropertyName = o.fr(-219105308),
            JsonPropertyName = o.fr(-219109219),
        };
        jsonPropertyInfo[14] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info14);

        var info15 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaBase),
            Converter = null,
            Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaBase)obj).DateRangeType,
            Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoiceQueryCriteriaBase)obj).DateRangeType = value,
            IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
            PropertyName = o.fr(-219110804),
            JsonPropertyName = o.fr(-219107858),
        };
        jsonPropertyInfo[15] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info15);

            return jsonPropertyInfo;
        }
    }
}
#pragma warning restore CS8765
