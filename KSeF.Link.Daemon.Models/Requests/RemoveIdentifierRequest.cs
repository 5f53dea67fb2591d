/*
 * Request that removes a single identifier, given as a string.
 */
namespace KSeF.Link.Daemon.Models.Requests
{
    public record RemoveIdentifierRequest : BaseRequest
    {
        public string Identifier { get; set; }
    }
}
