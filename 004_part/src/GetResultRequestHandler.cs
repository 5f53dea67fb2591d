using KSeF.Link.Abstraction.Publisher;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Daemon.Models.Requests;
using KSeF.Link.Daemon.Models.Responses;
using Microsoft.Extensions.Logging;
using Rebus.Handlers;

public sealed class GetResultRequestHandler : IHandleMessages<GetResultRequest>
{
    private readonly ILogger<GetResultRequestHandler> _logger;
    private readonly IBusService _serviceBus;

    public GetResultRequestHandler(ILogger<GetResultRequestHandler> logger, IBusService serviceBus)
    {
        _logger = logger;
        _serviceBus = serviceBus;
    }

    public async Task Handle(GetResultRequest message)
    {
        _logger.LogInformation($"{_serviceBus.Bus()}:: Recived GET message on resultId: {message.ResultId}");

        try
        {
            var result = await _serviceBus.Bus().GetResultAsync(message.ResultId, message.IncludeDetails);

            if (result.status == KSeF.Link.Common.Models.Callback.CallbackStatus.NotFound)
            {
                await _serviceBus.Bus().Reply(new ResultResponse()
                {
                    ResultId = message.ResultId,
                    Status = nameof(KSeF.Link.Common.Models.Callback.CallbackStatus.NotFound)
                });
                return;
            }

            await _serviceBus.Bus().Reply(new ResultResponse()
            {
                ResultId = message.ResultId,
                Identifier = result.identifier,
                Status = result.status.ToString(),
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
            _logger.LogError("{Error}", e);
        }
    }
}
