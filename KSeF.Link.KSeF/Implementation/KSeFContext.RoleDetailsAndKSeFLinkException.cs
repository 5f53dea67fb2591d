/*
 * Supplies JSON metadata and fast-path writers for RoleDetails, RoleDetails[] and
 * KSeFLinkException within this serializer context. Each public property fetches its JsonTypeInfo
 * once through Options.GetTypeInfo and caches it in a backing field. The Create_ methods build
 * that info, unless options holds a runtime custom converter for the type, and mark this context
 * as the originating resolver. When writing, the array handler calls the RoleDetails handler for
 * each element, and that handler hands nested values to NullableDateTime and
 * WriteIdentifierDetails. Warning CS0162 is switched off for the whole file and restored at its
 * end.
 */
#pragma warning disable CS0162
namespace KSeF.Link.KSeF.Implementation
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    public partial class KSeFContext : JsonSerializerContext
    {
        /// <summary>
        /// Builds the six property descriptors for RoleDetails, used on the metadata path (for
        /// example when reading JSON). Array slot order follows declaration order and should stay
        /// in step with the field order in RoleDetailsSerializeHandler.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] RoleDetailsPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The array length of 6 must equal the number of descriptors filled below. Adding a
            // RoleDetails property without growing it throws IndexOutOfRangeException, and growing
            // it without filling a slot leaves a null entry.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[6];
            // Each descriptor's getter and setter cast the incoming object to RoleDetails, so they
            // only work on RoleDetails instances. The JSON key comes from PropertyName because
            // JsonPropertyName is null.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                // A null IgnoreCondition and a null NumberHandling leave both choices to the
                // JsonSerializerOptions passed in. This holds for all six descriptors.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails)obj).Type,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails)obj).Type = value,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "type",
                JsonPropertyName = null
            };
            // CreatePropertyInfo binds the descriptor to these options, so the same RoleDetails
            // type can get different property infos under different options instances.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails)obj).RoleType,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails)obj).RoleType = value,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "roleType",
                JsonPropertyName = null
            };
            // Slot 1 holds roleType, keeping the slot order the same as the write order in
            // RoleDetailsSerializeHandler.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails)obj).RoleDescription,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails)obj).RoleDescription = value,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "roleDescription",
                JsonPropertyName = null
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);
            // The timestamp descriptor is typed DateTime?, so a missing or null JSON value maps to
            // a null StartTimestamp rather than DateTime.MinValue.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<System.Nullable<System.DateTime>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails)obj).StartTimestamp,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails)obj).StartTimestamp = value,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "startTimestamp",
                JsonPropertyName = null
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails)obj).CredentialsAssignmentType,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails)obj).CredentialsAssignmentType = value,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "credentialsAssignmentType",
                JsonPropertyName = null
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);
            // The nested IdentifierDetails value gets its own type info from the same options when
            // it is read or written through this descriptor.
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.IdentifierDetails>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails)obj).RoleAssigningAuthorIdentifier,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails)obj).RoleAssigningAuthorIdentifier = value,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "roleAssigningAuthorIdentifier",
                JsonPropertyName = null
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);
            // The caller receives all six infos in declaration order: type, roleType,
            // roleDescription, startTimestamp, credentialsAssignmentType,
            // roleAssigningAuthorIdentifier.
            return properties;
        }

        /// <summary>
        /// Writes RoleDetails straight to the writer without going through the property
        /// descriptors. The key order here is fixed, and the order in RoleDetailsPropInit is meant
        /// to stay in step with it.
        /// </summary>
        private void RoleDetailsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails value)
        {
            // A null instance becomes a bare JSON null with no braces. The array handler relies on
            // this for null elements.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // Utf8JsonWriter.WriteString writes a JSON null literal when the string is null, so a
            // null Type still produces "type":null and is not omitted. For example, Type "x" with
            // everything else null writes {"type":"x","roleType":null,...}.
            writer.WriteString(PropName_type, value.Type);
            writer.WriteString(PropName_roleType, value.RoleType);
            writer.WriteString(PropName_roleDescription, value.RoleDescription);
            // The key is written first and the value second, so the value call must write exactly
            // one JSON value. The NullableDateTime info writes null when StartTimestamp has no
            // value.
            writer.WritePropertyName(PropName_startTimestamp);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.StartTimestamp, NullableDateTime);
            writer.WriteString(PropName_credentialsAssignmentType, value.CredentialsAssignmentType);
            writer.WritePropertyName(PropName_roleAssigningAuthorIdentifier);
            // The nested identifier is written in place through this context's own handler, after
            // its key has already been emitted.
            this.WriteIdentifierDetails(writer, value.RoleAssigningAuthorIdentifier);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The first read resolves and caches the info, and later reads return the cached instance.
        /// Options must already be attached to this context for GetTypeInfo to succeed.
        /// </summary>
        public JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails[]> RoleDetailsArray
        {
            get => _RoleDetailsArray ??= (JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails[]>)Options.GetTypeInfo(typeof(global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails[]));
        }

        /// <summary>
        /// Builds collection metadata for RoleDetails[]. Elements are written by
        /// RoleDetailsArraySerializeHandler, not by a per-element type info lookup.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails[]> Create_RoleDetailsArray(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When options registers a custom converter for RoleDetails[], the helper returns true
            // with that converter's info, and the collection setup below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails[]>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails[]> jsonTypeInfo))
            {
                // Only a SerializeHandler is supplied. Reading RoleDetails[] JSON goes through
                // CreateArrayInfo's own array handling.
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails[]>
                {
                    ObjectCreator = null,
                    SerializeHandler = this.RoleDetailsArraySerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateArrayInfo<global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails>(options, objectInfo);
                // A null NumberHandling means the array inherits the number handling of the
                // options.
                jsonTypeInfo.NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?);
            }

            // Runs in both branches, so info from a custom converter is also tagged as coming from
            // this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Writes each element in index order through RoleDetailsSerializeHandler, so null elements appear
        /// as null entries and an empty array yields [].
        /// </summary>
        private void RoleDetailsArraySerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails[] value)
        {
            // A null array writes JSON null, not [].
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            // Elements are written in index order, one call each. For example, {a, null} becomes
            // [{...},null].
            for (int i = 0; i < value.Length; i++)
            {
                this.RoleDetailsSerializeHandler(writer, value[i]);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Same lazy caching as RoleDetailsArray, keyed on the KSeFLinkException type.
        /// </summary>
        public JsonTypeInfo<global::KSeF.Link.Abstraction.Link.KSeFLinkException> KSeFLinkException
        {
            get => _KSeFLinkException ??= (JsonTypeInfo<global::KSeF.Link.Abstraction.Link.KSeFLinkException>)Options.GetTypeInfo(typeof(global::KSeF.Link.Abstraction.Link.KSeFLinkException));
        }

        /// <summary>
        /// Builds object metadata for KSeFLinkException unless options supplies a custom converter
        /// for it.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.Link.KSeFLinkException> Create_KSeFLinkException(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::KSeF.Link.Abstraction.Link.KSeFLinkException>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.Link.KSeFLinkException> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::KSeF.Link.Abstraction.Link.KSeFLinkException>
                {
                    // With no object creator and no parameterized-constructor creator, this
                    // metadata gives no way to construct a KSeFLinkException while reading.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => KSeFLinkExceptionPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = this.KSeFLinkExceptionSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::KSeF.Link.Abstraction.Link.KSeFLinkException>(options, objectInfo);
                jsonTypeInfo.NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?);
            }

            // Marks this context as the resolver that produced the info, whichever branch built
            // it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore CS0162
