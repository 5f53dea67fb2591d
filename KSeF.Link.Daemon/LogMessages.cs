/// <summary>
/// Names shared by the XML processor.
/// </summary>
internal static class LogMessages
{
    /// <summary>
    /// Name of the HTTP client the XML processor downloads and calls the Link API with.
    /// </summary>
    public const string HttpClientName = "XmlProcessor";

    /// <summary>
    /// Pattern of a dropped XML file's name; group 1 is the identifier (NIP) it is sent for.
    /// </summary>
    public const string DroppedFileNamePattern = @"^(\d{10})";
}
