/*
 * Ping request that carries a timestamp supplied by the caller as a long.
 */
namespace KSeF.Link.Daemon.Models.Requests
{
    public record PingRequest : BaseRequest
    {
        public long Timestamp { get; set; }
    }
}
