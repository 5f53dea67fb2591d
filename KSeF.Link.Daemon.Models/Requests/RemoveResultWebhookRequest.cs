/*
 * Request that removes one result webhook, chosen by its Id string.
 */
namespace KSeF.Link.Daemon.Models.Requests
{
    public record RemoveResultWebhookRequest : BaseRequest
    {
        public string Id { get; set; }
    }
}
