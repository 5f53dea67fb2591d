/*
 * Answers a GetFilesRequest on the bus by loading the requested ids from the agent database. It
 * replies with a FilesResponse holding each file's id, name and Base64 content, or, on any
 * exception, with a failed OperationResultResponse.
 */
using Microsoft.Extensions.Logging;
using Rebus.Handlers;
using Rebus.ServiceProvider;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Daemon.Common;
using KSeF.Link.Daemon.Models.Requests;
using KSeF.Link.Daemon.Models.Responses;

public sealed class GetFilesRequestHandler(
    ILogger<GetFilesRequestHandler> logger,
    AbstractHandler handler,
    IKSeFLinkDbContext db) : IHandleMessages<GetFilesRequest>
{
    public async Task Handle(GetFilesRequest message)
    {
        logger.LogInformation(Localization.HandleRequest_LogInformation, handler.GetBus());

        try
        {
            // Each item is a tuple: Item1 is the id, Item2 the name, Item3 the raw bytes.
            var registeredFiles = await db.GetFilesAsync(message.FileIds);

            await handler.GetBus()
                .Reply(new FilesResponse
                {
                    Files = registeredFiles.Select(x => new FileResponse
                    {
                        FileId = x.Item1,
                        FileName = x.Item2,
                        FileData = Convert.ToBase64String(x.Item3)
                    }).ToArray()
                });
        }
        catch (Exception ex)
        {
            // On failure the error is logged and the caller gets a failed result.
            logger.LogError(Localization.HandleGetFiles_LogError, ex);
            await handler.GetBus().Reply(new OperationResultResponse { Success = false, ErrorMessage = ex.Message });
        }
    }
}
