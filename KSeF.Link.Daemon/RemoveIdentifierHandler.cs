/*
 * Handles a bus request to delete credentials by identifier inside a writable-options Update,
 * counting the removals before replying. A missing identifier is not a failure: Success stays
 * true, and only the Polish message saying the identifier was not found shows that nothing was
 * removed. Any exception is caught and returned as a failed result.
 */
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Common.Models.Settings;
using KSeF.Link.Daemon.Models.Requests;
using KSeF.Link.Daemon.Models.Responses;
using Microsoft.Extensions.Logging;
using Rebus.Handlers;

/// <summary>
/// Removes every credential whose Identifier exactly matches the identifier, including duplicates.
/// </summary>
public sealed class RemoveIdentifierHandler : IHandleMessages<RemoveIdentifierRequest>
{
    private readonly ILogger<RemoveIdentifierHandler> _logger;
    private readonly AbstractHandler _linkContext;
    private readonly IWritableOptions<Credentials> _credentials;

    public RemoveIdentifierHandler(ILogger<RemoveIdentifierHandler> logger, AbstractHandler linkContext, IWritableOptions<Credentials> credentials)
    {
        _logger = logger;
        _linkContext = linkContext;
        _credentials = credentials;
    }

    public async Task Handle(RemoveIdentifierRequest message)
    {
        _logger.LogInformation($"{nameof(RemoveIdentifierHandler)} triggered by {_linkContext.GetBus()}");

        try
        {
            var removedCount = 0;

            _credentials.Update(credentials =>
            {
                // FindIndex restarts from the beginning after each RemoveAt. For [A, B, A] and A:
                // index 0 is removed, giving [B, A]; index 1 is removed, giving [B]; then -1
                // breaks, with a count of 2.
                while (true)
                {
                    // A null list maps to -1 through ??, so the loop ends at once with zero
                    // removals.
                    var index = credentials.KSeF?.FindIndex(x => x.Identifier == message.Identifier) ?? -1;
                    if (index > -1)
                    {
                        credentials.KSeF!.RemoveAt(index);

                        removedCount++;
                    }
                    else break;
                }
            });

            await _linkContext.GetBus().Reply(new OperationResultResponse
            {
                Success = true,
                ErrorMessage = removedCount is 0 ? $"Identyfikator {message.Identifier} nie został znaleziony." : default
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
