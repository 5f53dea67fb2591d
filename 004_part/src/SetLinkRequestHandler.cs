using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Rest;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Common.Models.Settings;
using KSeF.Link.Daemon.Models.Requests;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Rebus.Handlers;

public sealed class SetLinkRequestHandler : IHandleMessages<SetLinkRequest>
{
    private readonly ILogger<SetLinkRequestHandler> _logger;
    private readonly IBusService _serviceBus;
    private readonly IWritableOptions<Credentials> _credentials;

    public SetLinkRequestHandler(ILogger<SetLinkRequestHandler> logger, IBusService serviceBus, IWritableOptions<Credentials> credentials)
    {
        _logger = logger;
        _serviceBus = serviceBus;
        _credentials = credentials;
    }

    public async Task Handle(SetLinkRequest message)
    {
        _credentials.Update((c) =>
        {
            message.SelectedCredentialId ??= c.SelectedCredentialId;

            return c with
            {
                SelectedCredentialId = message.SelectedCredentialId,
                Credentials =
                    c.Credentials.Concat(
                            message.Credentials.
                                Where(entry => !c.Credentials.ContainsKey(entry.Key)))
                    .ToDictionary(
                            k => k.Key,
                            v => v.Value with
                            {
                                Token = v.Value.Token != null ? v.Value.Token.Encrypt() : c.Credentials[v.Key]?.Token
                            })
            };
        });
        if(message.IpRange != null)
        {
            byte[] ipFilter = Convert.FromBase64String(message.IpRange);
            IPRange ipRange = IPRange.CreateFromBytes(ipFilter);
            _logger.LogInformation("r: {r}", ipRange);
            await File.WriteAllBytesAsync(BasePathProvider.IpFilterPath(),
            Convert.FromBase64String(message.IpRange));
        }

        await _serviceBus.Bus().Reply(new { Status = "OK" });
    }
}
