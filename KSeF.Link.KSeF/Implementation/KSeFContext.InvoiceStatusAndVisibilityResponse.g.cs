#pragma warning disable CS0162, CS0219, CS1591, IDE0059, RS0016, IDE0020

namespace KSeF.Link.KSeF.Implementation
{
  /// <summary>
  /// Provides source generated helpers for JSON family type and property metadata initialization.
  /// </summary>
  public partial class KSeFContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
  {
    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] InvoiceStatusResponsePropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
      var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[9];

      var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceStatusResponse),
        Converter = null,
        Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceStatusResponse)obj).InvoiceStatus,
        Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceStatusResponse)obj).InvoiceStatus = value!,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "InvoiceStatus",
        JsonPropertyName = null,
      };
      properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceStatus>(options, info0);

      var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::System.DateTime>>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
        Converter = null,
        Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).Timestamp,
        Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).Timestamp = value!,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "Timestamp",
        JsonPropertyName = null,
      };
      properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::System.DateTime>>(options, info1);

      var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
        Converter = null,
        Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ReferenceNumber,
        Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ReferenceNumber = value!,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "ReferenceNumber",
        JsonPropertyName = null,
      };
      properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info2);

      var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<int>>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
        Converter = null,
        Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ProcessingCode,
        Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ProcessingCode = value!,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "ProcessingCode",
        JsonPropertyName = null,
      };
      properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<int>>(options, info3);

      var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
        Converter = null,
        Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ProcessingDescription,
        Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ProcessingDescription = value!,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "ProcessingDescription",
        JsonPropertyName = null,
      };
      properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);

      var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
        Converter = null,
        Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ElementReferenceNumber,
        Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).ElementReferenceNumber = value!,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "ElementReferenceNumber",
        JsonPropertyName = null,
      };
      properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info5);

      var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
        Converter = null,
        Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).InternalIdentifier,
        Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).InternalIdentifier = value!,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "InternalIdentifier",
        JsonPropertyName = null,
      };
      properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info6);

      var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
        Converter = null,
        Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).Upo,
        Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).Upo = value!,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "Upo",
        JsonPropertyName = null,
      };
      properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info7);

      var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<byte[]>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase),
        Converter = null,
        Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).OctetStream,
        Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)obj).OctetStream = value!,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "OctetStream",
        JsonPropertyName = null,
      };
      properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<byte[]>(options, info8);

      return properties;
    }
    private void InvoiceStatusResponseSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceStatusResponse? value)
    {
      if (value is null)
      {
        writer.WriteNullValue();
        return;
      }
      writer.WriteStartObject();
      writer.WritePropertyName(PropName_invoiceStatus);
      this.InvoiceStatusSerializeHandler(writer, ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceStatusResponse)value).InvoiceStatus);
      writer.WritePropertyName(PropName_timestamp);
      global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).Timestamp, NullableDateTime);
      writer.WriteString(PropName_referenceNumber, ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).ReferenceNumber);
      writer.WritePropertyName(PropName_processingCode);
      global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).ProcessingCode, NullableInt32);
      writer.WriteString(PropName_processingDescription, ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).ProcessingDescription);
      writer.WriteString(PropName_elementReferenceNumber, ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).ElementReferenceNumber);
      writer.WriteString(PropName_internalIdentifier, ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).InternalIdentifier);
      writer.WriteString(PropName_upo, ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).Upo);
      if (((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).OctetStream is null) writer.WriteNull(PropName_octetStream); else writer.WriteBase64String(PropName_octetStream, ((global::KSeF.Link.Abstraction.KSeF.Models.Responses.ResponseBase)value).OctetStream);
      writer.WriteEndObject();
    }

    /// <summary>
    /// The cached JsonTypeInfo for <see cref="global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceVisibilityResponse"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceVisibilityResponse> InvoiceVisibilityResponse
    {
      get => _InvoiceVisibilityResponse ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceVisibilityResponse>)Options.GetTypeInfo(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceVisibilityResponse));
    }

    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceVisibilityResponse> Create_InvoiceVisibilityResponse(global::System.Text.Json.JsonSerializerOptions options)
    {
      global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceVisibilityResponse>? info;
      if (!TryGetTypeInfoForRuntimeCustomConverter<global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceVisibilityResponse> (options, out info)) {
        var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceVisibilityResponse>
        {
          ObjectCreator = static () => new global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceVisibilityResponse(),
          PropertyMetadataInitializer = _ => InvoiceVisibilityResponsePropInit(options),
          SerializeHandler = this.InvoiceVisibilityResponseSerializeHandler,
        };
        info = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::KSeF.Link.Abstraction.KSeF.Models.Responses.InvoiceVisibilityResponse>(options, objectInfo);
        info.NumberHandling = default;
      }

      info.OriginatingResolver = this;
      return info;
    }
  }
}
#pragma warning restore CS0162, CS0219, CS1591, IDE0059, RS0016, IDE0020
