/*
 * Request with no properties that asks for the list of result webhooks.
 */
namespace KSeF.Link.Daemon.Models.Requests
{
    public record GetResultWebhooksRequest : BaseRequest
    {
    }
}
