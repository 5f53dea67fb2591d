/*
 * Reports whether an operation succeeded, along with an error message string for the caller.
 */
namespace KSeF.Link.Daemon.Models.Responses;

public record OperationResultResponse
{
    public bool Success { get; set; }
    public string ErrorMessage { get; set; }
}
