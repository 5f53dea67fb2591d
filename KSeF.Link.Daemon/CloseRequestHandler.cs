using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Models.Options;
using KSeF.Link.Daemon.Common;
using KSeF.Link.Daemon.Models.Requests;
using KSeF.Link.Daemon.Models.Responses;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Rebus.Handlers;

public sealed class CloseRequestHandler(
    ILogger<CloseRequestHandler> logger,
    AbstractHandler handler,
    IHostApplicationLifetime lifetime,
    IOptions<LiteDBOptions> liteDbOptions,
    IKSeFLinkCredentialManager credentialManager) : IHandleMessages<CloseRequest>
{
    /// <summary>
    /// The reply leaves when this handler returns; the teardown runs beside it, apart from the
    /// handler, and the exit waits a second for it. Teardown order is database, credentials, then host stop, so nothing holds the
    /// database or credentials while the process exits.
    /// </summary>
    public async Task Handle(CloseRequest message)
    {
        logger.LogInformation(Localization.HandleRequest_LogInformation, handler.GetBus());

        await handler.GetBus().Reply(new OperationResultResponse { Success = true, ErrorMessage = null });

        _ = Task.Run(async () =>
        {
            try
            {
                liteDbOptions.Value?.Database?.Dispose();
            
                credentialManager?.Dispose();

                lifetime.StopApplication();

                // Gives hosted services a second to react to the stop request before the process is
                // terminated.
                await Task.Delay(1000);

                Environment.Exit(0);

            }
            catch (Exception ex)
            {
                logger.LogError(Localization.HandleCloseRequest_LogError, ex);
            }
        });
    }
}
