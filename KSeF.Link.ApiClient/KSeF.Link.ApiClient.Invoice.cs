/*
 * Client for the Link REST API invoice calls, with its request and result models. Each public call
 * posts its body as JSON to a path under the base address and parses a 200 reply into a Result.
 * Any other status raises ApiException, which carries the status code and the response text.
 * InvoiceSend, InvoiceGet and InvoiceQueryIncremental are the request bodies, and CallbackBlob
 * with CallbackBlobDetails describes a result blob. Newtonsoft.Json attributes set their JSON
 * names and required rules.
 */
namespace KSeF.Link.ApiClient
{
	using System = global::System;

	/// <summary>
	/// Client of the Link REST API invoice operations. Each call queues a Link message for the agent
	/// of the identifier and returns the result Id with the address of its result blob.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("NSwag", "13.20.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
	public partial class InvoiceClient 
	{
		private string _baseUrl;
		/// <summary>
		/// Used for every post. Its timeout and default headers apply to each call.
		/// </summary>
		private System.Net.Http.HttpClient _httpClient;

		/// <summary>
		/// Neither argument is checked here. A null baseUrl fails only at the first call, when
		/// TrimEnd runs on it.
		/// </summary>
		public InvoiceClient(string baseUrl, System.Net.Http.HttpClient httpClient)
		{
			_baseUrl = baseUrl;
			_httpClient = httpClient;
		}

		/// <summary>
		/// Passes CancellationToken.None, so a send cannot be cancelled by the caller.
		/// </summary>
		public System.Threading.Tasks.Task<Result> SendAsync(InvoiceSend body)
		{
			return PostAsync("api/invoice/send", body, System.Threading.CancellationToken.None);
		}

		/// <summary>
		/// The token goes to HttpClient.PostAsync; cancelling it ends the call with an
		/// OperationCanceledException.
		/// </summary>
		public System.Threading.Tasks.Task<Result> GetAsync(InvoiceGet body, System.Threading.CancellationToken cancellationToken)
		{
			return PostAsync("api/invoice/get", body, cancellationToken);
		}

		public System.Threading.Tasks.Task<Result> IncrementalAsync(InvoiceQueryIncremental body, System.Threading.CancellationToken cancellationToken)
		{
			return PostAsync("api/invoice/query/incremental", body, cancellationToken);
		}

		/// <summary>
		/// All three calls share this path: check the body, build the URL, post JSON, read the
		/// reply, then check the status or parse the reply.
		/// </summary>
		private async System.Threading.Tasks.Task<Result> PostAsync(string path, object body, System.Threading.CancellationToken cancellationToken)
		{
			// Fails before any network traffic.
			if (body == null)
				throw new System.ArgumentNullException("body");

			var url = _baseUrl.TrimEnd('/') + "/" + path;
			// The body is serialized with Newtonsoft defaults, sent as UTF-8 application/json, and
			// disposed with the response after reading.
			using (var content = new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body), System.Text.Encoding.UTF8, "application/json"))
			using (var response = await _httpClient.PostAsync(url, content, cancellationToken).ConfigureAwait(false))
			{
				// The text is read before the status check so that an error can carry it.
				var responseText = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
				var status = (int)response.StatusCode;
				// Only exactly 200 is accepted; 201 or 204 also throw.
				if (status != 200)
					throw new ApiException("The HTTP status code of the response was not expected (" + status + ").", status, responseText, null);
				// An empty reply body deserializes to a null Result.
				return Newtonsoft.Json.JsonConvert.DeserializeObject<Result>(responseText);
			}
		}
	}

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "13.20.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
	public class InvoiceSend 
	{
		/// <summary>
		/// Required.Always means serializing with a null Identifier throws a
		/// JsonSerializationException instead of sending.
		/// </summary>
		[global::Newtonsoft.Json.JsonPropertyAttribute("identifier", Required = global::Newtonsoft.Json.Required.Always)]
		public string Identifier { get; set; }

		/// <summary>
		/// The invoice XML, Base64 of its UTF-8 bytes.
		/// </summary>
		[global::Newtonsoft.Json.JsonPropertyAttribute("invoiceXmlBase64", Required = global::Newtonsoft.Json.Required.Always)]
		public string InvoiceXmlBase64 { get; set; }
	}

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "13.20.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
	public class InvoiceGet 
	{
		[global::Newtonsoft.Json.JsonPropertyAttribute("identifier", Required = global::Newtonsoft.Json.Required.Always)]
		public string Identifier { get; set; }

		[global::Newtonsoft.Json.JsonPropertyAttribute("ksefReferenceNumber", Required = global::Newtonsoft.Json.Required.Always)]
		public string KsefReferenceNumber { get; set; }
	}

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "13.20.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
	public class InvoiceQueryIncremental 
	{
		[global::Newtonsoft.Json.JsonPropertyAttribute("identifier", Required = global::Newtonsoft.Json.Required.Always)]
		public string Identifier { get; set; }

		/// <summary>
		/// Written as its EnumMember name, such as "Subject2", not as a number.
		/// </summary>
		[global::Newtonsoft.Json.JsonPropertyAttribute("subject", Required = global::Newtonsoft.Json.Required.DisallowNull)]
		[global::Newtonsoft.Json.JsonConverter(typeof(global::Newtonsoft.Json.Converters.StringEnumConverter))]
		public InvoiceQueryIncrementalSubject Subject { get; set; }

		[global::Newtonsoft.Json.JsonPropertyAttribute("acquisitionTimestampThresholdFrom", Required = global::Newtonsoft.Json.Required.DisallowNull)]
		public System.DateTime AcquisitionTimestampThresholdFrom { get; set; }

		[global::Newtonsoft.Json.JsonPropertyAttribute("acquisitionTimestampThresholdTo", Required = global::Newtonsoft.Json.Required.DisallowNull)]
		public System.DateTime AcquisitionTimestampThresholdTo { get; set; }

		/// <summary>
		/// The page values are non-nullable ints, so unset ones are sent as 0.
		/// </summary>
		[global::Newtonsoft.Json.JsonPropertyAttribute("pageSkip", Required = global::Newtonsoft.Json.Required.DisallowNull)]
		public int PageSkip { get; set; }

		[global::Newtonsoft.Json.JsonPropertyAttribute("pageSize", Required = global::Newtonsoft.Json.Required.DisallowNull)]
		public int PageSize { get; set; }

		[global::Newtonsoft.Json.JsonPropertyAttribute("pageLimit", Required = global::Newtonsoft.Json.Required.DisallowNull)]
		public int PageLimit { get; set; }
	}

	/// <summary>
	/// Subject1 = the seller's invoices, Subject2 = the buyer's (purchase) invoices, Subject3 = other
	/// parties', SubjectAuthorized = the authorised subject's.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "13.20.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
	public enum InvoiceQueryIncrementalSubject
	{
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "Subject1")]
		Subject1 = 1,

		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "Subject2")]
		Subject2 = 2,

		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "Subject3")]
		Subject3 = 3,

		/// <summary>
		/// On the wire this is "SubjectAuthorized"; the number 999 only matters in code.
		/// </summary>
		[global::System.Runtime.Serialization.EnumMemberAttribute(Value = "SubjectAuthorized")]
		SubjectAuthorized = 999,
	}

	/// <summary>
	/// The result blob of a Link request: its latest status and details.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "13.20.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
	public class CallbackBlob 
	{
		[global::Newtonsoft.Json.JsonPropertyAttribute("status", Required = global::Newtonsoft.Json.Required.DisallowNull)]
		[global::Newtonsoft.Json.JsonConverter(typeof(global::Newtonsoft.Json.Converters.StringEnumConverter))]
		public CallbackBlobStatus Status { get; set; }

		[global::Newtonsoft.Json.JsonPropertyAttribute("updated", Required = global::Newtonsoft.Json.Required.DisallowNull)]
		public System.DateTimeOffset Updated { get; set; }

		/// <summary>
		/// Absent in the JSON leaves Details null, and a null Details is left out when written.
		/// </summary>
		[global::Newtonsoft.Json.JsonPropertyAttribute("details", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
		public CallbackBlobDetails Details { get; set; }
	}

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "13.20.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
	public class CallbackBlobDetails 
	{
		/// <summary>
		/// Values are typed object, so nested JSON arrives as Newtonsoft JToken instances.
		/// </summary>
		[global::Newtonsoft.Json.JsonPropertyAttribute("info", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
		public System.Collections.Generic.IDictionary<string, object> Info { get; set; }

		[global::Newtonsoft.Json.JsonPropertyAttribute("files", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
		public System.Collections.Generic.IDictionary<string, string> Files { get; set; }

		[global::Newtonsoft.Json.JsonPropertyAttribute("ksefErrors", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
		public System.Collections.Generic.IDictionary<string, string> KsefErrors { get; set; }

		[global::Newtonsoft.Json.JsonPropertyAttribute("linkErrors", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
		public System.Collections.Generic.IDictionary<string, string> LinkErrors { get; set; }
	}

	[global::System.CodeDom.Compiler.GeneratedCode("NSwag", "13.20.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
	public partial class ApiException : System.Exception
	{
		public int StatusCode { get; private set; }

		public string Response { get; private set; }

		/// <summary>
		/// The message holds at most the first 512 characters of the response, so a 2000-character
		/// body shows 512 characters there. Response keeps the full text.
		/// </summary>
		public ApiException(string message, int statusCode, string response, System.Exception innerException)
			: base(message + "\n\nStatus: " + statusCode + "\nResponse: \n" + ((response == null) ? "(null)" : response.Substring(0, response.Length >= 512 ? 512 : response.Length)), innerException)
		{
			StatusCode = statusCode;
			Response = response;
		}
	}
}
