/*
 * Stores new Link credentials sent over the bus in writable options and acknowledges the sender
 * with a success reply.
 */
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Common.Models.Settings;
using KSeF.Link.Daemon.Models.Requests;
using KSeF.Link.Daemon.Models.Responses;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Rebus.Handlers;

public sealed class SetLinkRequestHandler : IHandleMessages<SetLinkRequest>
{
    private readonly ILogger<SetLinkRequestHandler> _logger;
    private readonly AbstractHandler _serviceBus;
    private readonly IWritableOptions<Credentials> _credentials;

    public SetLinkRequestHandler(ILogger<SetLinkRequestHandler> logger, AbstractHandler serviceBus, IWritableOptions<Credentials> credentials)
    {
        _logger = logger;
        _serviceBus = serviceBus;
        _credentials = credentials;
    }

    public async Task Handle(SetLinkRequest message)
    {
        // The token is kept as given, not encrypted: the agent reads it as the Link's JWT.
        _credentials.Update((c) =>
        {
            // The whole Link credential is replaced, so any field left unset in the message
            // overwrites the previously stored value instead of keeping it.
            c.Link = new LinkCredential
            {
                NS = message.NS,
                Service = message.Service,
                Token = message.Token,
                Secret = message.Secret
            };
        });

        // Success is reported once Update returns; if Update throws, the exception leaves Handle
        // and no reply is sent here.
        await _serviceBus.GetBus().Reply(new OperationResultResponse { Success = true });
    }
}
