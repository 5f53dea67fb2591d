/*
 * Request with no properties that asks for a token, identified by its discriminator.
 */
namespace KSeF.Link.Daemon.Models.Requests
{
    public record GetTokenRequest : BaseRequest
    {
    }
}
