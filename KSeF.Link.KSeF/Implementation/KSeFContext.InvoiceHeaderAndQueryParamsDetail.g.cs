#nullable enable

namespace KSeF.Link.KSeF.Implementation
{
    using global::System;
    using global::System.Buffers;
    using global::System.Collections;
    using global::System.Collections.Concurrent;
    using global::System.Collections.Generic;
    using global::System.Collections.Immutable;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Globalization;
    using global::System.Runtime.CompilerServices;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    public partial class KSeFContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
        private void InvoiceHeaderSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceHeader? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_invoiceReferenceNumber, value.InvoiceReferenceNumber);
            writer.WriteString(PropName_ksefReferenceNumber, value.KsefReferenceNumber);
            writer.WritePropertyName(PropName_invoiceHash);
            this.InvoiceHashSerializeHandler(writer, value.InvoiceHash);
            writer.WriteString(PropName_invoicingDate, value.InvoicingDate);
            writer.WriteString(PropName_acquisitionTimestamp, value.AcquisitionTimestamp);
            writer.WritePropertyName(PropName_subjectBy);
            this.SubjectBySerializeHandler(writer, value.SubjectBy);
            writer.WritePropertyName(PropName_subjectTo);
            this.SubjectToSerializeHandler(writer, value.SubjectTo);
            writer.WriteString(PropName_net, value.Net);
            writer.WriteString(PropName_vat, value.Vat);
            writer.WriteString(PropName_gross, value.Gross);
            writer.WriteString(PropName_currency, value.Currency);
            writer.WriteEndObject();
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceHeader[]> InvoiceHeaderArray
        {
            get
            {
                return this._InvoiceHeaderArray ?? (this._InvoiceHeaderArray = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceHeader[]>)this.Options.GetTypeInfo(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceHeader[])));
            }
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceHeader[]> CreateInvoiceHeaderArrayTypeInfo(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceHeader[]>(options, out JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceHeader[]>? jsonTypeInfo))
            {
                JsonCollectionInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceHeader[]> objectInfo = new JsonCollectionInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceHeader[]>
                {
                    ObjectCreator = null,
                    SerializeHandler = this.InvoiceHeaderArraySerializeHandler,
                }
                ;

                jsonTypeInfo = JsonMetadataServices.CreateArrayInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceHeader>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private void InvoiceHeaderArraySerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceHeader[]? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();

            for (int i = 0; i < value.Length; i++)
            {
                this.InvoiceHeaderSerializeHandler(writer, value[i]);
            }

            writer.WriteEndArray();
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsDetail> InvoiceQueryParamsDetail
        {
            get
            {
                return this._InvoiceQueryParamsDetail ?? (this._InvoiceQueryParamsDetail = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsDetail>)this.Options.GetTypeInfo(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsDetail)));
            }
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsDetail> CreateInvoiceQueryParamsDetailTypeInfo(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsDetail>(options, out JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsDetail>? jsonTypeInfo))
            {
                JsonObjectInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsDetail> objectInfo = new JsonObjectInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsDetail>
                {
                    ObjectCreator = static () => new global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsDetail(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => InvoiceQueryParamsDetailPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = this.SerializeInvoiceQueryParamsDetail,
                }
                ;

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::KSeF.Link.Abstraction.KSeF.Models.Invoice.InvoiceQueryParamsDetail>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#nullable restore
