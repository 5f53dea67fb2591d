/*
 * Callback status record; Updated defaults to UTC time at creation, and Details is optional.
 */
using KSeF.Link.Common.Models.Callback;

namespace KSeF.Link.Common.Models.Blob;

public class CallbackBlob
{
    public CallbackStatus Status { get; init; }
    public DateTime Updated { get; init; } = DateTime.UtcNow;
    public Details? Details { get; init; }
}
