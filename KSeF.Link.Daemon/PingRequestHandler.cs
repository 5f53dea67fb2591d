/*
 * Answers a ping on the bus by echoing the caller's timestamp, together with the current UTC time
 * in Unix milliseconds and the running assembly's version.
 */
using System.Reflection;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Daemon.Models.Requests;
using KSeF.Link.Daemon.Models.Responses;
using Microsoft.Extensions.Logging;
using Rebus.Handlers;

public sealed class PingRequestHandler : IHandleMessages<PingRequest>
{
    private readonly ILogger<PingRequestHandler> _logger;
    private readonly AbstractHandler _serviceBus;

    public PingRequestHandler(ILogger<PingRequestHandler> logger, AbstractHandler serviceBus)
    {
        _logger = logger;
        _serviceBus = serviceBus;
    }

    public async Task Handle(PingRequest req)
    {
        _logger.LogInformation($"{_serviceBus.GetBus()}:: Recived PING request on timestamp: {req.Timestamp}");
        // Both timestamps are Unix milliseconds, so a ping sent at 1000 and answered at 1025
        // differ by 25 ms.
        await _serviceBus.GetBus().Reply(new PingResponse()
        {
            PingTimestamp = req.Timestamp,
            PongTimestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            Version = Assembly.GetExecutingAssembly().GetName().Version.ToString()
        });
    }
}
