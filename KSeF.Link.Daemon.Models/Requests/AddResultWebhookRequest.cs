/*
 * Request that carries one ResultWebhook to add, and is sent as a BaseRequest.
 */
using KSeF.Link.Abstraction.Link.Models;

namespace KSeF.Link.Daemon.Models.Requests
{
    public record AddResultWebhookRequest : BaseRequest
    {
        public ResultWebhook Webhook { get; set; }
    }
}
