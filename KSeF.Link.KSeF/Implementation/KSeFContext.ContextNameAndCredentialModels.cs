#pragma warning disable CS8765
#pragma warning disable CS0618 // Do not use or assign elements that are flagged with Obsolete.
namespace KSeF.Link.KSeF.Implementation
{
    public partial class KSeFContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.ContextName> ContextName => _ContextName ?? (_ContextName = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.ContextName>)Options.GetTypeInfo(typeof(global::KSeF.Link.KSeF.REST.Models.ContextName)));

        /// <summary>
        /// Builds the ContextName contract for the given options; whichever branch supplies the
        /// type info, the method always reaches the resolver assignment before returning.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.ContextName> Create_ContextName(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Runtime customization means the options carry a converter for this type. In that case
            // the converter's info is used and only OriginatingResolver is stamped, and the
            // fast-path handler below is not attached.
            if (!TryGetTypeInfoForRuntimeCustomConverter(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.ContextName> jsonTypeInfo))
            {
                // No constructor-parameter metadata is supplied, so reading JSON creates an empty
                // ContextName first and then assigns each member through the setters listed in
                // ContextNamePropInit.
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::KSeF.Link.KSeF.REST.Models.ContextName>
                {
                    // The property-list lambda below ignores its argument and reuses the options
                    // captured from this call, so the property infos are bound to the same options
                    // instance as the type info itself.
                    ObjectCreator = static () => new global::KSeF.Link.KSeF.REST.Models.ContextName(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ContextNamePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = Serialize_ContextName
                };

                // CreateObjectInfo binds the values to options, and Serialize_ContextName becomes
                // the handler this type info uses for writing.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::KSeF.Link.KSeF.REST.Models.ContextName>(options, objectInfo);
                // Null means no per-type number mode, so the options' own NumberHandling setting
                // applies; the two string members are not numbers, so nothing changes for them
                // either way.
                jsonTypeInfo.NumberHandling = null;
            }

            // Placed after the branch so both the converter path and the object-metadata path
            // carry the back-reference; moving it inside the if would leave converter-based info
            // unlinked.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Returns one JsonPropertyInfo per member; every slot must be filled, because an
        /// unassigned index would remain null in the returned array.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ContextNamePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Size 2 matches the entries filled below (Type at index 0, FullName at index 1);
            // adding a member means growing this array and assigning the new index.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                // The getter and setter cast the boxed object back to ContextName; value! in the
                // setter only silences the nullable warning, so a JSON null is still stored as
                // null.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.ContextName),
                Converter = null,
                Getter = static (obj) => ((global::KSeF.Link.KSeF.REST.Models.ContextName)obj).Type,
                Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.ContextName)obj).Type = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = "type"
            };

            // Converter is null, so the string converter for this member is taken from the options
            // when the entry is bound here.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                // FullName has the same shape as Type; its JSON name fullName has to match
                // PropName_fullName, which the direct writer uses instead of this entry.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.ContextName),
                Converter = null,
                Getter = static (obj) => ((global::KSeF.Link.KSeF.REST.Models.ContextName)obj).FullName,
                Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.ContextName)obj).FullName = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FullName",
                JsonPropertyName = "fullName"
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            return properties;
        }

        /// <summary>
        /// Writes a ContextName either as the JSON literal null or as an object with exactly two
        /// members, bypassing the property list built above.
        /// </summary>
        private void Serialize_ContextName(global::System.Text.Json.Utf8JsonWriter writer, global::KSeF.Link.KSeF.REST.Models.ContextName? value)
        {
            if (value == null)
            {
                // A null model produces null with no braces, so a parent member that holds no
                // ContextName is written as null rather than {}. The early return keeps
                // WriteStartObject from running.
                writer.WriteNullValue();
                return;
            }

            // This fast path writes the fields in a fixed order from cached encoded names (PropName_type, PropName_fullName)
            // and skips the property metadata. Renaming a JsonPropertyName means the cached name
            // must change too, or the two paths will disagree.
            writer.WriteStartObject();
            // WriteString emits a JSON null for a null string. For example, Type = null and
            // FullName = "X" gives {"type":null,"fullName":"X"}, and the type member is kept
            // rather than omitted.
            writer.WriteString(PropName_type, value.Type);
            writer.WriteString(PropName_fullName, value.FullName);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.CredentialAlter> CredentialAlter => _CredentialAlter ?? (_CredentialAlter = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.CredentialAlter>)Options.GetTypeInfo(typeof(global::KSeF.Link.KSeF.REST.Models.CredentialAlter)));

        /// <summary>
        /// Mirrors Create_ContextName for CredentialAlter, whose two members are a nested
        /// identifier object and a role array rather than plain strings.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.CredentialAlter> Create_CredentialAlter(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Same flow as for ContextName: the custom-converter path keeps the converter's info and
            // only sets the resolver link.
            if (!TryGetTypeInfoForRuntimeCustomConverter(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.CredentialAlter> jsonTypeInfo))
            {
                // As with ContextName, deserialization goes through the parameterless constructor
                // followed by the setters from CredentialAlterPropInit.
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::KSeF.Link.KSeF.REST.Models.CredentialAlter>
                {
                    ObjectCreator = static () => new global::KSeF.Link.KSeF.REST.Models.CredentialAlter(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => CredentialAlterPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = Serialize_CredentialAlter
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::KSeF.Link.KSeF.REST.Models.CredentialAlter>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Both entries are complex types with Converter set to null, so their converters are
        /// resolved through options instead of being fixed here.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] CredentialAlterPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            // The identifier is an IdentifierDefinition object; a JSON null is stored unchanged,
            // because value! only suppresses the nullable warning.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::KSeF.Link.KSeF.REST.Models.IdentifierDefinition>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.CredentialAlter),
                Converter = null,
                Getter = static (obj) => ((global::KSeF.Link.KSeF.REST.Models.CredentialAlter)obj).CredentialsIdentifier,
                Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.CredentialAlter)obj).CredentialsIdentifier = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CredentialsIdentifier",
                JsonPropertyName = "credentialsIdentifier"
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // The role list is an array of RoleDetails from the Abstraction models namespace,
            // while the identifier type comes from the REST models namespace.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.CredentialAlter),
                Converter = null,
                Getter = static (obj) => ((global::KSeF.Link.KSeF.REST.Models.CredentialAlter)obj).CredentialsRoleList,
                Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.CredentialAlter)obj).CredentialsRoleList = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CredentialsRoleList",
                JsonPropertyName = "credentialsRoleList"
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            return properties;
        }

        /// <summary>
        /// Writes a CredentialAlter by emitting each member name itself and handing the value to a
        /// nested handler, so the nested handlers control how null members appear.
        /// </summary>
        private void Serialize_CredentialAlter(global::System.Text.Json.Utf8JsonWriter writer, global::KSeF.Link.KSeF.REST.Models.CredentialAlter? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // Each property name must be followed by exactly one value from the nested call.
            // Utf8JsonWriter's validation throws if a name is left without a value or two values
            // follow one name.
            writer.WritePropertyName(PropName_credentialsIdentifier);
            Serialize_KSeF_Link_KSeF_REST_Models_IdentifierDefinition(writer, value.CredentialsIdentifier);
            writer.WritePropertyName(PropName_credentialsRoleList);
            // The array handler receives the array as-is, including null. The call order here,
            // identifier then roles, fixes the member order in the output.
            RoleDetailsArraySerializeHandler(writer, value.CredentialsRoleList);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaAll> CredentialQueryCriteriaAll => _CredentialQueryCriteriaAll ?? (_CredentialQueryCriteriaAll = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaAll>)Options.GetTypeInfo(typeof(global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaAll)));

        /// <summary>
        /// Same flow as the other Create_ methods, applied to the query criteria, whose property
        /// list holds two Type entries, one from the concrete type and one from its base.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaAll> Create_CredentialQueryCriteriaAll(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Same flow as for ContextName: the custom-converter path keeps the converter's info and
            // only sets the resolver link.
            if (!TryGetTypeInfoForRuntimeCustomConverter(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaAll> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaAll>
                {
                    ObjectCreator = static () => new global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaAll(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => CredentialQueryCriteriaAllPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = Serialize_CredentialQueryCriteriaAll
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaAll>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Four entries: Type declared on CredentialQueryCriteriaAll, Type declared on
        /// CredentialQueryCriteriaBase, and the two result-type strings declared on the base.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] CredentialQueryCriteriaAllPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[4];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                // This Type is virtual and has no setter, so reading JSON can never assign it and
                // its value always comes from the getter.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaAll),
                Converter = null,
                Getter = static (obj) => ((global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaAll)obj).Type,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = "type"
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                // The base declaration of Type uses the same JSON name, type. Because the getter
                // is a virtual call, the cast to CredentialQueryCriteriaBase still reaches the
                // override when the instance is a CredentialQueryCriteriaAll.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaBase),
                Converter = null,
                Getter = static (obj) => ((global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaBase)obj).Type,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = "type"
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                // The two result-type strings are settable and declared on the base type, so every
                // subclass shares these accessors and JSON names.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaBase),
                Converter = null,
                Getter = static (obj) => ((global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaBase)obj).QueryCredentialsScopeResultType,
                Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaBase)obj).QueryCredentialsScopeResultType = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "QueryCredentialsScopeResultType",
                JsonPropertyName = "queryCredentialsScopeResultType"
            };

            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaBase),
                Converter = null,
                Getter = static (obj) => ((global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaBase)obj).QueryCredentialsTypeResultType,
                Setter = static (obj, value) => ((global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaBase)obj).QueryCredentialsTypeResultType = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "QueryCredentialsTypeResultType",
                JsonPropertyName = "queryCredentialsTypeResultType"
            };

            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            return properties;
        }

        /// <summary>
        /// Writes exactly three members (type, the scope result and the type result), so the type
        /// key appears once even though the property list contains two Type entries.
        /// </summary>
        private void Serialize_CredentialQueryCriteriaAll(global::System.Text.Json.Utf8JsonWriter writer, global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaAll? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // value.Type is a virtual call, so on a CredentialQueryCriteriaAll instance the
            // override's value is what gets written.
            writer.WriteString(PropName_type, value.Type);
            // The scope and type result fields are written even when null, using the cached names
            // PropName_queryCredentialsScopeResultType and PropName_queryCredentialsTypeResultType.
            writer.WriteString(PropName_queryCredentialsScopeResultType, value.QueryCredentialsScopeResultType);
            writer.WriteString(PropName_queryCredentialsTypeResultType, value.QueryCredentialsTypeResultType);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaBase> CredentialQueryCriteriaBase => _CredentialQueryCriteriaBase ?? (_CredentialQueryCriteriaBase = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaBase>)Options.GetTypeInfo(typeof(global::KSeF.Link.KSeF.REST.Models.CredentialQueryCriteriaBase)));
    }
}
#pragma warning restore CS8765
#pragma warning restore CS0618 // Do not use or assign elements that are flagged with Obsolete.
