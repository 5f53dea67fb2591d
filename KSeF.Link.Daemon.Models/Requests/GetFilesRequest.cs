/*
 * Request that names files to fetch by an array of identifiers.
 */
namespace KSeF.Link.Daemon.Models.Requests
{
    public record GetFilesRequest : BaseRequest
    {
        public string[] FileIds { get; set; }
    }
}
