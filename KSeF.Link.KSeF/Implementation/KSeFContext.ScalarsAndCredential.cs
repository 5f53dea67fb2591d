/*
 * Supplies System.Text.Json serialization metadata for bool, bool?, byte[], decimal, decimal?, the
 * KSeFEnvironment enum and the Credential model, as part of a source-generated JSON serializer
 * context. Each public property asks the context's Options for the metadata of its type on first
 * read, then keeps the result in a backing field so later reads return the same instance. Each
 * private Create_ method builds the metadata for one type. It first lets
 * TryGetTypeInfoForRuntimeCustomConverter supply it, and otherwise pairs the type with a library
 * converter or, for Credential, an object contract. It then marks this context as the originating
 * resolver. Credential's members are described only when the library first needs them, by
 * Credential_Credential_PropInit, whose array order fixes the order of the eight JSON members.
 */
#nullable enable
#pragma warning disable CS0618 // Type or member is obsolete
#pragma warning disable CA1307
#pragma warning disable CA1507
#pragma warning disable CA1861
#pragma warning disable CA2016
#pragma warning disable CS0162
#pragma warning disable SYSLIB0020
#pragma warning disable SYSLIB0050
#pragma warning disable SYSLIB0051

namespace KSeF.Link.KSeF.Implementation
{
    public partial class KSeFContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool> Boolean
        {
            // Reads through Options.GetTypeInfo, which goes through the options' resolver chain
            // instead of calling Create_Boolean directly, and casts the untyped result to the
            // typed form. The ??= stores the first result in _Boolean, so later reads skip the
            // lookup. Two threads reading before the field is set may each resolve, and the last
            // assignment is the one kept.
            get => _Boolean ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool>)Options.GetTypeInfo(typeof(bool));
        }

        /// <summary>
        /// Builds bool metadata bound to the options passed in, which need not be this context's
        /// own Options instance.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool> Create_Boolean(global::System.Text.Json.JsonSerializerOptions options)
        {
            // A true result keeps the metadata returned through the out parameter and skips the
            // library converter below. A false result leaves jsonTypeInfo to be built in the
            // branch.
            if (!TryGetTypeInfoForRuntimeCustomConverter<bool>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool> jsonTypeInfo))
            {
                // The library's boolean converter reads and writes the JSON literals true and
                // false.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<bool>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.BooleanConverter);
            }
            // This runs on both paths, so metadata supplied by the helper is stamped with this
            // context exactly like the metadata built from a library converter.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool?> NullableBoolean
        {
            // Same cached lookup as Boolean but for bool?. It uses its own field, so bool and
            // bool? metadata are separate instances.
            get => _NullableBoolean ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool?>)Options.GetTypeInfo(typeof(bool?));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool?> Create_Nullable_Boolean(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<bool?>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool?> jsonTypeInfo))
            {
                // GetNullableConverter wraps the bool converter taken from options. A JSON null
                // becomes a null bool?, and any other token goes to the inner converter, so true
                // reads as true.
                global::System.Text.Json.Serialization.JsonConverter<bool?> customConverter = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetNullableConverter<bool>(options);
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<bool?>(options, customConverter);
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<byte[]> ByteArray
        {
            // Cached like the others. byte[] is treated as a single value with one converter, not
            // as a JSON array of numbers.
            get => _ByteArray ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<byte[]>)Options.GetTypeInfo(typeof(byte[]));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<byte[]> Create_ByteArray(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<byte[]>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<byte[]> jsonTypeInfo))
            {
                // ByteArrayConverter writes the whole array as one Base64 JSON string and reads it
                // back from one, so new byte[] { 1, 2, 3 } becomes "AQID".
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<byte[]>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.ByteArrayConverter);
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal> Decimal
        {
            get => _Decimal ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal>)Options.GetTypeInfo(typeof(decimal));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal> Create_Decimal(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<decimal>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal> jsonTypeInfo))
            {
                // DecimalConverter maps the value to and from a JSON number, reading it directly
                // as decimal rather than through double, so digits are not rounded on the way in.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<decimal>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.DecimalConverter);
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal?> NullableDecimal
        {
            get => _NullableDecimal ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal?>)Options.GetTypeInfo(typeof(decimal?));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal?> Create_Nullable_Decimal(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<decimal?>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal?> jsonTypeInfo))
            {
                // Same wrapping as for bool?: a JSON null gives a null decimal?, and a number goes
                // through the decimal converter from options.
                global::System.Text.Json.Serialization.JsonConverter<decimal?> customConverter = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetNullableConverter<decimal>(options);
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<decimal?>(options, customConverter);
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.KSeFEnvironment> KSeFEnvironment
        {
            // Cached lookup for the KSeFEnvironment enum metadata, stored in _KSeFEnvironment.
            get => _KSeFEnvironment ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.KSeFEnvironment>)Options.GetTypeInfo(typeof(global::KSeF.Link.Abstraction.KSeF.KSeFEnvironment));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.KSeFEnvironment> Create_KSeFEnvironment(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::KSeF.Link.Abstraction.KSeF.KSeFEnvironment>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.KSeFEnvironment> jsonTypeInfo))
            {
                // GetEnumConverter builds the library's enum converter for KSeFEnvironment from
                // the given options.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::KSeF.Link.Abstraction.KSeF.KSeFEnvironment>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::KSeF.Link.Abstraction.KSeF.KSeFEnvironment>(options));
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential> Credential
        {
            get => _Credential ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential>)Options.GetTypeInfo(typeof(global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential));
        }

        /// <summary>
        /// Builds the object contract for Credential. Instances are created through the
        /// parameterless constructor, and their members are filled by setters afterwards.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential> Create_Credential(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential> jsonTypeInfo))
            {
                // Member metadata is supplied lazily through PropertyMetadataInitializer, which
                // ignores its argument and uses the captured options. Constructor-parameter
                // metadata stays null because reading never uses a parameterized constructor.
                // SerializeHandler provides a direct writing path that the library can take
                // instead of walking the member list when the options allow it.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential> objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential>
                {
                    // Each object read from JSON starts as new Credential(), so a member absent
                    // from the JSON keeps whatever value that constructor leaves.
                    ObjectCreator = () => new global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => KSeFContext.Credential_Credential_PropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = Credential_Credential_Serialize
                };

                // CreateObjectInfo combines the options and the values above into the typed
                // Credential contract.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential>(options, objectInfo);
                // Null means this type sets no number-handling override of its own, so the setting
                // from options applies to its numeric members.
                jsonTypeInfo.NumberHandling = null;
            }
            // Stamped with this context on both paths, as for the scalar types.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Describes the eight Credential members in the order they are written. It runs only when
        /// the library first needs the member list, not when Credential or Create_Credential is
        /// first touched.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] Credential_Credential_PropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The length 8 matches the slots filled below. Adding a member means growing the array
            // and using the next free index.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[8];

            // Every entry follows this pattern. A static getter and setter cast the boxed object
            // to Credential, there is no custom converter, and there is no ignore rule of its own,
            // so the options' default applies. PropertyName serves as the JSON name with
            // JsonPropertyName null, so a naming policy in the options is applied to it. The ! on
            // value only silences the nullable warning, and a JSON null is still assigned as is.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential)obj).AccessKey,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential)obj).AccessKey = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "accessKey",
                JsonPropertyName = null
            };
            // CreatePropertyInfo binds the description to the options. Slot 0 puts accessKey first
            // among the members.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // authorizedIdentifier holds an IdentifierDetails object, whose own contract is looked
            // up through the options when this member is first used.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.IdentifierDetails> info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.IdentifierDetails>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential)obj).AuthorizedIdentifier,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential)obj).AuthorizedIdentifier = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "authorizedIdentifier",
                JsonPropertyName = null
            };
            // authorizedRoles is the third member. Its JSON array form comes from the metadata the
            // options resolve for RoleDetails[].
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails[]> info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.RoleDetails[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential)obj).AuthorizedRoles,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential)obj).AuthorizedRoles = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "authorizedRoles",
                JsonPropertyName = null
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            // contractor is typed as Credential itself, so a credential can carry another
            // credential under this key. Each nested level adds two levels of JSON depth against
            // the options' maximum depth. An object that refers back to itself keeps nesting until
            // that limit stops serialization with an exception, unless the options set a reference
            // handler.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential> info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential)obj).Contractor,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential)obj).Contractor = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "contractor",
                JsonPropertyName = null
            };
            // credentialType is a plain string rather than an enum, so any JSON string is accepted
            // on read and written back unchanged.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential)obj).CredentialType,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential)obj).CredentialType = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "credentialType",
                JsonPropertyName = null
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            // maxUsageCount is int?, so a JSON null sets it to null and a number such as 5 sets it
            // to 5.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int?> info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential)obj).MaxUsageCount,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential)obj).MaxUsageCount = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "maxUsageCount",
                JsonPropertyName = null
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

            // The C# and JSON names differ here: ValidTo is written under permissionScopeEndDate.
            // Because it sits at index 6, the end date comes before the start date in the output.
            // Its text form follows the options' DateTime handling, which by default is ISO 8601.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime?> info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential)obj).ValidTo,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential)obj).ValidTo = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "permissionScopeEndDate",
                JsonPropertyName = null
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);

            // ValidFrom is the last member, written under permissionScopeStartDate, so the JSON
            // key names the permission scope while the property keeps the shorter name.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime?> info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential),
                Converter = null,
                Getter = static obj => ((global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential)obj).ValidFrom,
                Setter = static (obj, value) => ((global::KSeF.Link.Abstraction.KSeF.Models.Credential.Credential)obj).ValidFrom = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "permissionScopeStartDate",
                JsonPropertyName = null
            };
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info7);
            // The array is returned unsorted, and no member sets an explicit order, so indices 0
            // to 7 give the member order used when the library writes from this metadata.
            return properties;
        }
    }
}
