/*
 * Request for one result by identifier, with IncludeDetails selecting extra detail.
 */
namespace KSeF.Link.Daemon.Models.Requests
{
    public record GetResultRequest : BaseRequest
    {
        public string ResultId { get; set; }
        public bool IncludeDetails { get; set; }
    }
}
