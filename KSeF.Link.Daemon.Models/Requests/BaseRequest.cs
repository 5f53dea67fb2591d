/*
 * Abstract root of every request record, with each derived record registered so that
 * System.Text.Json can serialize and deserialize requests polymorphically.
 */
using System.Text.Json.Serialization;

namespace KSeF.Link.Daemon.Models.Requests
{
    /// <summary>
    /// When a value is typed as BaseRequest, System.Text.Json writes this string as a type
    /// discriminator and reads it back to pick the record. A new request record needs its own
    /// attribute with a unique string, or serializing it as BaseRequest fails.
    /// </summary>
    [JsonDerivedType(typeof(AddCredentialsRequest), "AddCredentialsRequest")]
    [JsonDerivedType(typeof(AddIdentifierRequest), "AddIdentifierRequest")]
    [JsonDerivedType(typeof(AddResultWebhookRequest), "AddResultWebhookRequest")]
    [JsonDerivedType(typeof(CloseRequest), "CloseRequest")]
    [JsonDerivedType(typeof(GetFilesRequest), "GetFilesRequest")]
    [JsonDerivedType(typeof(GetResultRequest), "GetResultRequest")]
    [JsonDerivedType(typeof(GetResultWebhooksRequest), "GetResultWebhooksRequest")]
    [JsonDerivedType(typeof(GetTokenRequest), "GetTokenRequest")]
    [JsonDerivedType(typeof(PingRequest), "PingRequest")]
    [JsonDerivedType(typeof(RemoveIdentifierRequest), "RemoveIdentifierRequest")]
    [JsonDerivedType(typeof(RemoveResultWebhookRequest), "RemoveResultWebhookRequest")]
    [JsonDerivedType(typeof(SetLinkRequest), "SetLinkRequest")]
    [JsonDerivedType(typeof(GetXmlProcessorRequest), "GetXmlProcessorRequest")]
    [JsonDerivedType(typeof(SetXmlProcessorRequest), "SetXmlProcessorRequest")]
    public abstract record BaseRequest
    {
    }
}
