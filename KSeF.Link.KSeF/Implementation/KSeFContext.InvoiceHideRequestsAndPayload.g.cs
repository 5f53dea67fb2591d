#nullable enable

namespace KSeF.Link.KSeF.Implementation
{
    using global::KSeF.Link.Abstraction.KSeF;
    using global::KSeF.Link.Abstraction.KSeF.Models;
    using global::KSeF.Link.Abstraction.KSeF.Models.Invoice;
    using global::KSeF.Link.Abstraction.KSeF.Models.Requests;
    using global::KSeF.Link.Abstraction.KSeF.Models.Responses;
    using global::KSeF.Link.Abstraction.Link.Models;
    using global::KSeF.Link.KSeF.REST.Models;
    using global::KSeF.Link.KSeF.REST.Requests;
    using global::KSeF.Link.KSeF.REST.Responses;
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    public partial class KSeFContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        public JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest> InvoiceHideRequest => _InvoiceHideRequest ??= (JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest>)Options.GetTypeInfo(typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest));

        public JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.InvoicePayload> InvoicePayload => _InvoicePayload ??= (JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.InvoicePayload>)Options.GetTypeInfo(typeof(global::KSeF.Link.KSeF.REST.Models.InvoicePayload));

        private JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.InvoiceHideCancelationRequest> Create_InvoiceHideCancelationRequest(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::KSeF.Link.KSeF.REST.Models.InvoiceHideCancelationRequest>(options, out JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.InvoiceHideCancelationRequest>? jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::KSeF.Link.KSeF.REST.Models.InvoiceHideCancelationRequest>
                {
                    ObjectCreator = static () => new global::KSeF.Link.KSeF.REST.Models.InvoiceHideCancelationRequest(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => _InvoiceHideCancelationRequest_PropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = InvoiceHideCancelationRequestSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::KSeF.Link.KSeF.REST.Models.InvoiceHideCancelationRequest>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] _InvoiceHideCancelationRequest_PropInit(JsonSerializerOptions options)
        {
            var info0 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceHideCancelationRequest),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceHideCancelationRequest)obj).HidingCancelationReason,
                Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoiceHideCancelationRequest)obj).HidingCancelationReason = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HidingCancelationReason",
                JsonPropertyName = "hidingCancelationReason"
            };

            var info1 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceHideCancelationRequest),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceHideCancelationRequest)obj).KsefReferenceNumber,
                Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoiceHideCancelationRequest)obj).KsefReferenceNumber = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "KsefReferenceNumber",
                JsonPropertyName = "ksefReferenceNumber"
            };

            var properties = new JsonPropertyInfo[2];
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            return properties;
        }

        private void InvoiceHideCancelationRequestSerializeHandler(Utf8JsonWriter writer, global::KSeF.Link.KSeF.REST.Models.InvoiceHideCancelationRequest? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_hidingCancelationReason, value.HidingCancelationReason);
            writer.WriteString(PropName_ksefReferenceNumber, value.KsefReferenceNumber);
            writer.WriteEndObject();
        }

        private JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest> Create_InvoiceHideRequest(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest>(options, out JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest>? jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest>
                {
                    ObjectCreator = static () => new global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => _InvoiceHideRequest_PropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = InvoiceHideRequestSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] _InvoiceHideRequest_PropInit(JsonSerializerOptions options)
        {
            var info0 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest)obj).HidingReason,
                Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest)obj).HidingReason = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HidingReason",
                JsonPropertyName = "hidingReason"
            };

            var info1 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest)obj).KsefReferenceNumber,
                Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest)obj).KsefReferenceNumber = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "KsefReferenceNumber",
                JsonPropertyName = "ksefReferenceNumber"
            };

            var properties = new JsonPropertyInfo[2];
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            return properties;
        }

        private void InvoiceHideRequestSerializeHandler(Utf8JsonWriter writer, global::KSeF.Link.KSeF.REST.Models.InvoiceHideRequest? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_hidingReason, value.HidingReason);
            writer.WriteString(PropName_ksefReferenceNumber, value.KsefReferenceNumber);
            writer.WriteEndObject();
        }

        private JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.InvoicePayload> Create_InvoicePayload(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::KSeF.Link.KSeF.REST.Models.InvoicePayload>(options, out JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.InvoicePayload>? jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::KSeF.Link.KSeF.REST.Models.InvoicePayload>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => _InvoicePayload_PropInit(options),
                    ConstructorParameterMetadataInitializer = InvoicePayloadCtorParamInit,
                    SerializeHandler = _InvoicePayload_Serialize
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::KSeF.Link.KSeF.REST.Models.InvoicePayload>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        private static JsonPropertyInfo[] _InvoicePayload_PropInit(JsonSerializerOptions options)
        {
            var info0 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoicePayload),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoicePayload)obj).Type,
                Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoicePayload)obj).Type = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = "type"
            };

            var info1 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoicePayload),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoicePayload)obj).InvoiceBody,
                Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoicePayload)obj).InvoiceBody = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InvoiceBody",
                JsonPropertyName = "invoiceBody"
            };

            var info2 = new JsonPropertyInfoValues<global::KSeF.Link.KSeF.REST.Models.InvoiceHashDefinition?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoicePayload),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoicePayload)obj).EncryptedInvoiceHash,
                Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoicePayload)obj).EncryptedInvoiceHash = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "EncryptedInvoiceHash",
                JsonPropertyName = "encryptedInvoiceHash"
            };

            var info3 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.InvoicePayload),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.KSeF.REST.Models.InvoicePayload)obj).EncryptedInvoiceBody,
                Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.InvoicePayload)obj).EncryptedInvoiceBody = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "EncryptedInvoiceBody",
                JsonPropertyName = "encryptedInvoiceBody"
            };

            var properties = new JsonPropertyInfo[4];
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            return properties;
        }

        private void _InvoicePayload_Serialize(Utf8JsonWriter writer, global::KSeF.Link.KSeF.REST.Models.InvoicePayload? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_type, value.Type);
            writer.WriteString(PropName_invoiceBody, value.InvoiceBody);
            writer.WritePropertyName(PropName_encryptedInvoiceHash);
            InvoiceHashDefinitionSerializeHandler(writer, value.EncryptedInvoiceHash);
            writer.WriteString(PropName_encryptedInvoiceBody, value.EncryptedInvoiceBody);

            writer.WriteEndObject();
        }
    }
}
