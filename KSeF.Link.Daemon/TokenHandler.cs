/*
 * Replies to a bus request with the link token and a summary of each stored KSeF credential. The
 * summary gives the identifier as NIP, the environment name, and role names taken from RolesMask
 * through ToRoleList. Authorisation tokens are left out of the reply. With no try/catch here, an
 * exception while building the reply propagates out of Handle.
 */
using KSeF.Link.Abstraction;
using KSeF.Link.Common.Models.Settings;
using KSeF.Link.Daemon.Models.Requests;
using KSeF.Link.Daemon.Models.Responses;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Rebus.Handlers;

public sealed class TokenHandler : IHandleMessages<GetTokenRequest>
{
    private readonly ILogger<TokenHandler> _logger;
    private readonly AbstractHandler _linkContext;
    private readonly IOptionsSnapshot<Credentials> _credentials;

    public TokenHandler(ILogger<TokenHandler> logger, AbstractHandler linkContext, IOptionsSnapshot<Credentials> credentials)
    {
        _logger = logger;
        _linkContext = linkContext;
        _credentials = credentials;
    }

    public async Task Handle(GetTokenRequest message)
    {
        _logger.LogInformation($"{nameof(TokenHandler)} triggered by {_linkContext.GetBus()}");

        // Missing settings, link or list give a null Token or Identifiers rather than an error.
        await _linkContext.GetBus().Reply(new TokenResponse
        {
            Token = _credentials.Value?.Link?.Token,
            Identifiers = _credentials.Value?.KSeF?.Select(x => new Identifier
            {
                NIP = x.Identifier,
                Environment = x.Environment.ToString(),
                Roles = x.RolesMask.ToRoleList().Select(r => r.ToString()).ToArray()
            }).ToArray()
        });
    }
}
