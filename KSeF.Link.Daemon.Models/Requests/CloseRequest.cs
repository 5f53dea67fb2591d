/*
 * Request with no properties, so its discriminator alone says what is asked.
 */
namespace KSeF.Link.Daemon.Models.Requests
{
    public record CloseRequest : BaseRequest
    {
    }
}
