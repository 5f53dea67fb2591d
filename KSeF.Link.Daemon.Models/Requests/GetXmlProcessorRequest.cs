/*
 * Request with no properties that reads the XmlProcessor setting.
 */
namespace KSeF.Link.Daemon.Models.Requests
{
    public record GetXmlProcessorRequest : BaseRequest
    {
    }
}
