/*
 * One file in a response: its id, its name and its data as a string.
 */
namespace KSeF.Link.Daemon.Models.Responses;

public record FileResponse
{
    public string FileId { get; set; }
    public string FileName { get; set; }
    public string FileData { get; set; }
}
