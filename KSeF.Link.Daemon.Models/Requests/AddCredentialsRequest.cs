/*
 * Request body carrying a code and PIN, with an optional KLC and file name.
 */
namespace KSeF.Link.Daemon.Models.Requests;

public record AddCredentialsRequest : BaseRequest
{
    public string Code { get; set; }
    public string PIN { get; set; }
    public string? KLC { get; set; }
    public string? FileName { get; set; }
}
