/*
 * Defines data shapes that Newtonsoft.Json maps to and from JSON. These are a result carrying an
 * id and a blob address, a token record with an expiry and a secret, and a status enumeration for
 * callback blobs. None of the types has behaviour of its own. Every rule lives in the attributes,
 * which set each property's JSON name, whether it may be missing or null, and whether a null is
 * written out. The enumeration ties each member to a fixed number and a string form, so both must
 * stay stable for anything already stored or sent.
 */
namespace KSeF.Link.ApiClient
{
	using System = global::System;

	/// <summary>
	/// Carries the values found under "id" and "blobUrl". Both are optional, so after reading JSON
	/// either may be null when its key was missing or null, and callers must check before use.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "13.20.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
	public class Result 
	{
		/// <summary>
		/// Required.Default lets "id" be absent or null. NullValueHandling.Ignore skips a JSON null
		/// when reading, leaving the property as it was, and omits the key when writing. A Result
		/// whose Id is null therefore serializes to an object without "id".
		/// </summary>
		[global::Newtonsoft.Json.JsonPropertyAttribute("id", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Id { get; set; }
	
		/// <summary>
		/// The JSON string is converted to a System.Uri while reading, so a string that Uri cannot
		/// parse makes the deserialization fail instead of leaving BlobUrl null.
		/// </summary>
		[global::Newtonsoft.Json.JsonPropertyAttribute("blobUrl", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
		public System.Uri BlobUrl { get; set; }
	}

	/// <summary>
	/// Holds a token, its expiry and a secret. Token and Secret follow the same optional,
	/// null-skipping rules as the strings in Result.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "13.20.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
	public class RevokeToken 
	{
		[global::Newtonsoft.Json.JsonPropertyAttribute("token", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Token { get; set; }
	
		/// <summary>
		/// DisallowNull lets "expires" be missing but rejects a JSON null there with a
		/// JsonSerializationException instead of ignoring it. DateTimeOffset is a value type, so a
		/// missing key leaves Expires at default(DateTimeOffset), which equals
		/// DateTimeOffset.MinValue. For the same reason NullValueHandling.Ignore never takes effect
		/// on writing, and "expires" is always emitted, even when it holds that default.
		/// </summary>
		[global::Newtonsoft.Json.JsonPropertyAttribute("expires", Required = global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
		public System.DateTimeOffset Expires { get; set; }
	
		/// <summary>
		/// As with Token, a null Secret is left out of written JSON, and a JSON null for it is
		/// skipped when reading.
		/// </summary>
		[global::Newtonsoft.Json.JsonPropertyAttribute("secret", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Secret { get; set; }
	}

	/// <summary>
	/// Has 64 members numbered 0 to 63 with no gaps. Apart from Unknown, members come in groups
	/// named for one operation, normally Created, Queued, Processing, Failed and Success in rising
	/// numbers. The InvoiceCheckStatus and CredentialsStatus groups start at Queued and have four
	/// members. Every number is explicit, so inserting a member mid-list would mean renumbering all
	/// later members and changing the meaning of numbers already stored. New members therefore
	/// belong after 63.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "13.20.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
	public enum CallbackBlobStatus
	{
		/// <summary>
		/// The EnumMember value is the text used when a converter that honours EnumMemberAttribute,
		/// such as Newtonsoft's StringEnumConverter, writes the enum as a string. No such converter
		/// is attached here, and by default Newtonsoft writes the number instead. Each value
		/// matches its member name, so Unknown is "Unknown" as text and 0 as a number. Zero is also
		/// what an unassigned CallbackBlobStatus field holds.
		/// </summary>
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "Unknown")]
		Unknown = 0,
	
		/// <summary>
		/// The InvoiceSend group spans 1 to 5, so for example the number 4 reads back as
		/// InvoiceSend_Failed.
		/// </summary>
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceSend_Created")]
		InvoiceSend_Created = 1,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceSend_Queued")]
		InvoiceSend_Queued = 2,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceSend_Processing")]
		InvoiceSend_Processing = 3,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceSend_Failed")]
		InvoiceSend_Failed = 4,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceSend_Success")]
		InvoiceSend_Success = 5,
	
		/// <summary>
		/// This group has no Created member. It runs 6 to 9 from Queued to Success, and the next
		/// group starts at 10.
		/// </summary>
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceCheckStatus_Queued")]
		InvoiceCheckStatus_Queued = 6,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceCheckStatus_Processing")]
		InvoiceCheckStatus_Processing = 7,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceCheckStatus_Failed")]
		InvoiceCheckStatus_Failed = 8,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceCheckStatus_Success")]
		InvoiceCheckStatus_Success = 9,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceGet_Created")]
		InvoiceGet_Created = 10,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceGet_Queued")]
		InvoiceGet_Queued = 11,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceGet_Processing")]
		InvoiceGet_Processing = 12,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceGet_Failed")]
		InvoiceGet_Failed = 13,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceGet_Success")]
		InvoiceGet_Success = 14,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceQuery_Created")]
		InvoiceQuery_Created = 15,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceQuery_Queued")]
		InvoiceQuery_Queued = 16,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceQuery_Processing")]
		InvoiceQuery_Processing = 17,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceQuery_Failed")]
		InvoiceQuery_Failed = 18,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceQuery_Success")]
		InvoiceQuery_Success = 19,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "PaymentIdentifierRequest_Created")]
		PaymentIdentifierRequest_Created = 20,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "PaymentIdentifierRequest_Queued")]
		PaymentIdentifierRequest_Queued = 21,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "PaymentIdentifierRequest_Processing")]
		PaymentIdentifierRequest_Processing = 22,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "PaymentIdentifierRequest_Failed")]
		PaymentIdentifierRequest_Failed = 23,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "PaymentIdentifierRequest_Success")]
		PaymentIdentifierRequest_Success = 24,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "PaymentGetReferenceNumbers_Created")]
		PaymentGetReferenceNumbers_Created = 25,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "PaymentGetReferenceNumbers_Queued")]
		PaymentGetReferenceNumbers_Queued = 26,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "PaymentGetReferenceNumbers_Processing")]
		PaymentGetReferenceNumbers_Processing = 27,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "PaymentGetReferenceNumbers_Failed")]
		PaymentGetReferenceNumbers_Failed = 28,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "PaymentGetReferenceNumbers_Success")]
		PaymentGetReferenceNumbers_Success = 29,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialGrant_Created")]
		CredentialGrant_Created = 30,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialGrant_Queued")]
		CredentialGrant_Queued = 31,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialGrant_Processing")]
		CredentialGrant_Processing = 32,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialGrant_Failed")]
		CredentialGrant_Failed = 33,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialGrant_Success")]
		CredentialGrant_Success = 34,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialRevoke_Created")]
		CredentialRevoke_Created = 35,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialRevoke_Queued")]
		CredentialRevoke_Queued = 36,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialRevoke_Processing")]
		CredentialRevoke_Processing = 37,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialRevoke_Failed")]
		CredentialRevoke_Failed = 38,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialRevoke_Success")]
		CredentialRevoke_Success = 39,
	
		/// <summary>
		/// Same four-member shape as the InvoiceCheckStatus group: 40 to 43, followed by
		/// CredentialQuery_Created at 44.
		/// </summary>
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialsStatus_Queued")]
		CredentialsStatus_Queued = 40,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialsStatus_Processing")]
		CredentialsStatus_Processing = 41,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialsStatus_Failed")]
		CredentialsStatus_Failed = 42,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialsStatus_Success")]
		CredentialsStatus_Success = 43,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialQuery_Created")]
		CredentialQuery_Created = 44,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialQuery_Queued")]
		CredentialQuery_Queued = 45,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialQuery_Processing")]
		CredentialQuery_Processing = 46,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialQuery_Failed")]
		CredentialQuery_Failed = 47,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "CredentialQuery_Success")]
		CredentialQuery_Success = 48,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "OtherInternalId_Created")]
		OtherInternalId_Created = 49,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "OtherInternalId_Queued")]
		OtherInternalId_Queued = 50,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "OtherInternalId_Processing")]
		OtherInternalId_Processing = 51,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "OtherInternalId_Failed")]
		OtherInternalId_Failed = 52,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "OtherInternalId_Success")]
		OtherInternalId_Success = 53,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "OtherUPO_Created")]
		OtherUPO_Created = 54,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "OtherUPO_Queued")]
		OtherUPO_Queued = 55,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "OtherUPO_Processing")]
		OtherUPO_Processing = 56,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "OtherUPO_Failed")]
		OtherUPO_Failed = 57,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "OtherUPO_Success")]
		OtherUPO_Success = 58,
	
		/// <summary>
		/// The last group spans 59 to 63. A number outside 0 to 63 matches no named member,
		/// although C# still allows such a value to be cast to this enum.
		/// </summary>
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceVisibility_Created")]
		InvoiceVisibility_Created = 59,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceVisibility_Queued")]
		InvoiceVisibility_Queued = 60,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceVisibility_Processing")]
		InvoiceVisibility_Processing = 61,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceVisibility_Failed")]
		InvoiceVisibility_Failed = 62,
	
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "InvoiceVisibility_Success")]
		InvoiceVisibility_Success = 63,
	
	}
}
