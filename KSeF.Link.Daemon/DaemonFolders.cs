/// <summary>
/// Names of the XML processor's default folders, under the daemon's data folder.
/// </summary>
internal static class DaemonFolders
{
    public const string ROOT = "XmlProcessor";

    public const string DROP = "Drop";

    public const string PROCESSING = "Processing";

    public const string SENT = "Sent";

    public const string ERROR = "Error";

    public const string RETRIEVE = "Retrieve";
}
