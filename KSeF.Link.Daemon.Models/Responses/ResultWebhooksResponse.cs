/*
 * Response that lists result webhooks as an array of the abstraction layer's webhook model.
 */
using KSeF.Link.Abstraction.Link.Models;

namespace KSeF.Link.Daemon.Models.Responses;

public class ResultWebhooksResponse
{
    public ResultWebhook[] Webhooks { get; set; }
}
