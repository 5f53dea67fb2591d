/*
 * Heartbeat record with version and identifiers; Updated defaults to UTC creation time.
 */
namespace KSeF.Link.Common.Models.Blob;

public class HeartbeatBlob
{
    public DateTime Updated { get; init; } = DateTime.UtcNow;
    public string Version { get; init; }

    public string[] Identifiers { get; init; } = [];
}
