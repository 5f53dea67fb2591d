/*
 * Result of a request, keyed by identifier and result id, with a status string and grouped
 * details.
 */
namespace KSeF.Link.Daemon.Models.Responses;

public record ResultResponse
{
    public string Identifier { get; set; }
    public string ResultId { get; set; }
    public string Status { get; set; }
    public Details Details { get; set; }
}
