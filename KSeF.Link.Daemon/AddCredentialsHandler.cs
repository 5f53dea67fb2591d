/*
 * Handles a bus request to add a KSeF credential to the writable credential settings, then replies
 * with an operation result. A single Update callback looks the identifier up and does one of three
 * things: appends a new entry, flags an existing entry and leaves it alone, or rewrites that
 * entry's token, environment and creation date when Override is set. Any exception is caught and
 * sent back as a failed result instead of propagating, including one from Enum.Parse for an
 * unknown environment name.
 */
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Common.Models.Settings;
using KSeF.Link.Daemon.Models.Requests;
using KSeF.Link.Daemon.Models.Responses;
using Microsoft.Extensions.Logging;
using Rebus.Handlers;

/// <summary>
/// Adds a credential, or overwrites the one whose Identifier matches exactly (case-sensitive) when
/// the request asks to override it.
/// </summary>
public sealed class AddCredentialsHandler : IHandleMessages<AddIdentifierRequest>
{
    private readonly ILogger<AddCredentialsHandler> _logger;
    private readonly AbstractHandler _linkContext;
    private readonly IWritableOptions<Credentials> _credentials;

    public AddCredentialsHandler(ILogger<AddCredentialsHandler> logger, AbstractHandler linkContext, IWritableOptions<Credentials> credentials)
    {
        _logger = logger;
        _linkContext = linkContext;
        _credentials = credentials;
    }

    public async Task Handle(AddIdentifierRequest message)
    {
        _logger.LogInformation($"{nameof(AddCredentialsHandler)} triggered by {_linkContext.GetBus()}");

        try
        {
            // Set inside the Update callback and read after Update to decide the reply.
            var present = false;

            _credentials.Update(credentials =>
            {
                // Find returns only the first exact match; a null KSeF list yields null here, so
                // the add branch runs.
                var currentCredential = credentials.KSeF?.Find(x => x.Identifier == message.Identifier);
                if (currentCredential is null)
                {
                    // Creates the list when settings had none, so the Add below has a target.
                    credentials.KSeF ??= [];
                    // Enum.Parse with ignoreCase true accepts any casing of a member name; an
                    // unknown name throws, which the outer catch turns into a failed reply.
                    credentials.KSeF.Add(new KsefCredential
                    {
                        Identifier = message.Identifier,
                        AuthorisationToken = message.AuthorisationToken,
                        Environment = Enum.Parse<KSeFEnvironment>(message.Environment, true),
                        CreationDate = DateTime.UtcNow
                    });
                }
                else if (!message.Override)
                {
                    // A present identifier is left as it is unless the request overrides it.
                    present = true;
                }
                else
                {
                    // The identifier already equals the request's value, because Find matched it
                    // exactly.
                    currentCredential.Identifier = message.Identifier;
                    currentCredential.AuthorisationToken = message.AuthorisationToken;
                    currentCredential.Environment = Enum.Parse<KSeFEnvironment>(message.Environment, true);
                    // An overwrite resets CreationDate to the current UTC time, as a new entry
                    // gets.
                    currentCredential.CreationDate = DateTime.UtcNow;
                }
            });

            // Success is false only for the left-alone case; the Polish message says the
            // identifier already exists.
            await _linkContext.GetBus().Reply(new OperationResultResponse
            {
                Success = !present,
                ErrorMessage = present ? $"Identyfikator {message.Identifier} już istnieje." : default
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
