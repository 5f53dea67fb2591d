namespace KSeF.Link.Daemon.Common;

/// <summary>
/// Log message templates of the request handlers.
/// </summary>
internal static class Localization
{
    /// <summary>
    /// Takes the bus that received the request.
    /// </summary>
    public const string HandleRequest_LogInformation = "Bus {Bus} - on request";

    /// <summary>
    /// Take the exception that ended the request.
    /// </summary>
    public const string HandleCloseRequest_LogError = "Close request failed: {Exception}";

    public const string HandleGetFiles_LogError = "Get files request failed: {Exception}";
}
