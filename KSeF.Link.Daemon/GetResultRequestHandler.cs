/*
 * Answers a bus request for a stored result by looking it up in the database and replying to the
 * sender. The reply is one of three kinds: a "NotFound" status, the full result with copied detail
 * collections, or, when the lookup or reply throws, a failed operation result carrying the
 * exception message.
 */
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Daemon.Models.Requests;
using KSeF.Link.Daemon.Models.Responses;
using Microsoft.Extensions.Logging;
using Rebus.Handlers;

public sealed class GetResultRequestHandler : IHandleMessages<GetResultRequest>
{
    private readonly ILogger<GetResultRequestHandler> _logger;
    private readonly AbstractHandler _serviceBus;
    private readonly IKSeFLinkDbContext _db;

    public GetResultRequestHandler(ILogger<GetResultRequestHandler> logger, AbstractHandler serviceBus, IKSeFLinkDbContext db)
    {
        _logger = logger;
        _serviceBus = serviceBus;
        _db = db;
    }

    public async Task Handle(GetResultRequest message)
    {
        _logger.LogInformation($"{_serviceBus.GetBus()}:: Recived GET message on resultId: {message.ResultId}");

        try
        {
            var result = await _db.GetResultAsync(message.ResultId, message.IncludeDetails);

            // A record with status Unknown is treated as absent, so the reply carries only the id,
            // with no identifier or details.
            if (result.Status == KSeF.Link.Common.Models.Callback.CallbackStatus.Unknown)
            {
                await _serviceBus.GetBus().Reply(new ResultResponse()
                {
                    ResultId = message.ResultId,
                    Status = "NotFound"
                });
                return;
            }

            // Each detail collection is copied into a new dictionary, and a missing one becomes
            // empty, so the reply never holds a null collection.
            await _serviceBus.GetBus().Reply(new ResultResponse()
            {
                ResultId = message.ResultId,
                Identifier = result.Identifier,
                Status = result.Status.ToString(),
                Details = new Details()
                {
                    Info = result.details?.Info != null ? new(result.details.Info) : new Dictionary<string, object>(),
                    Files = result.details?.Files != null ? new(result.details.Files) : new Dictionary<string, string>(),
                    KsefErrors = result.details?.KsefErrors != null ? new(result.details.KsefErrors) : new Dictionary<int, string>(),
                    LinkErrors = result.details?.LinkErrors != null ? new(result.details.LinkErrors) : new Dictionary<int, string>()
                }
            });
        }
        catch (Exception e)
        {
            // In this case the requester gets an OperationResultResponse instead of a
            // ResultResponse, so it must handle both reply types.
            _logger.LogError("{Error}", e);
            await _serviceBus.GetBus().Reply(new OperationResultResponse { Success = false, ErrorMessage = e.Message });
        }
    }
}
