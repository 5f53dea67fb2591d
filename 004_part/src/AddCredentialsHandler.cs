using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Common.Models.Settings;
using KSeF.Link.Daemon.Models.Requests;
using KSeF.Link.Daemon.Models.Responses;
using Microsoft.Extensions.Logging;
using Rebus.Handlers;

/// <summary>
/// Adds a credential, or overwrites the one whose Value matches the identifier exactly
/// (case-sensitive).
/// </summary>
public sealed class AddCredentialsHandler : IHandleMessages<AddCredentialsRequest>
{
    private readonly ILogger<AddCredentialsHandler> _logger;
    private readonly LinkContext _linkContext;
    private readonly IWritableOptions<Credentials> _credentials;

    public AddCredentialsHandler(ILogger<AddCredentialsHandler> logger, LinkContext linkContext, IWritableOptions<Credentials> credentials)
    {
        _logger = logger;
        _linkContext = linkContext;
        _credentials = credentials;
    }

    public async Task Handle(AddCredentialsRequest message)
    {
        _logger.LogInformation($"{nameof(AddCredentialsHandler)} triggered by {_linkContext.GetBus()}");

        try
        {
            _credentials.Update(credentials =>
            {
                // Find returns only the first match, so with duplicate identifiers only the first
                // is updated.
                var currentCredential = credentials.KSeF?.Find(x => x.Value == message.Identifier);
                if (currentCredential is null)
                {
                    // A missing list is created here so the first credential can be added.
                    credentials.KSeF ??= [];
                    credentials.KSeF.Add(new KsefCredential
                    {
                        Value = message.Identifier,
                        Token = message.Token,
                        Role = message.Role switch
                        {
                            var role when string.Equals(role, KSeF.Link.Abstraction.KSeF.Models.Role.AdministratorFaktur.ToString(), StringComparison.OrdinalIgnoreCase) => KSeF.Link.Abstraction.KSeF.Models.Role.AdministratorFaktur,
                            _ => KSeF.Link.Abstraction.KSeF.Models.Role.WystawcaFaktur
                        },
                        Description = message.Description
                    });
                }
                else
                {
                    // This assignment keeps the same value, because the entry was found by this
                    // identifier.
                    currentCredential.Value = message.Identifier;
                    currentCredential.Token = message.Token;
                    currentCredential.Role = message.Role switch
                    {
                        var role when string.Equals(role, KSeF.Link.Abstraction.KSeF.Models.Role.AdministratorFaktur.ToString(), StringComparison.OrdinalIgnoreCase) => KSeF.Link.Abstraction.KSeF.Models.Role.AdministratorFaktur,
                        _ => KSeF.Link.Abstraction.KSeF.Models.Role.WystawcaFaktur
                    };
                    currentCredential.Description = message.Description;
                }
            });

            await _linkContext.GetBus().Reply(new OperationResultResponse
            {
                Success = true
            });
        }
        catch (Exception exception)
        {
            await _linkContext.GetBus().Reply(new OperationResultResponse
            {
                Success = false,
                ErrorMessage = exception.Message
            });
        }
    }
}
