/*
 * Request that carries an XmlProcessor value to set; that type comes from the Responses namespace.
 */
using KSeF.Link.Daemon.Models.Responses;

namespace KSeF.Link.Daemon.Models.Requests
{
    public record SetXmlProcessorRequest : BaseRequest
    {
        public XmlProcessor XmlProcessor { get; set; }
    }
}
