/*
 * Wraps an array of file entries that are returned together in one response.
 */
namespace KSeF.Link.Daemon.Models.Responses;

public record FilesResponse
{
    public FileResponse[] Files { get; set; }
}
