/*
 * Request that sets link parameters, given as four strings: NS, Service, Token and Secret.
 */
namespace KSeF.Link.Daemon.Models.Requests
{
    public record SetLinkRequest : BaseRequest
    {
        public string NS { get; set; }
        public string Service { get; set; }
        public string Token { get; set; }
        public string Secret { get; set; }
    }
}
