/*
 * Works in three stages: create the folders, try on Windows to set user access through
 * AppDataPaths, then write all eight settings, RetrieveFrequency included, in one Update and
 * reply. A failure in the access step becomes a warning: its message returns in ErrorMessage while
 * Success stays true. A folder failure jumps to the outer catch before the settings are touched.
 * Any folders made before it remain.
 */
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Daemon.Models.Requests;
using KSeF.Link.Daemon.Models.Responses;
using Microsoft.Extensions.Logging;
using Rebus.Handlers;

/// <summary>
/// Handles a request to set the five XML folders, creating any that are missing before the paths
/// are saved to settings with the send and retrieve switches.
/// </summary>
public sealed class SetXmlProcessorHandler : IHandleMessages<SetXmlProcessorRequest>
{
    private readonly ILogger<SetXmlProcessorHandler> _logger;
    private readonly AbstractHandler _linkContext;
    private readonly IWritableOptions<XmlProcessor> _options;

    public SetXmlProcessorHandler(ILogger<SetXmlProcessorHandler> logger, AbstractHandler linkContext, IWritableOptions<XmlProcessor> options)
    {
        _logger = logger;
        _linkContext = linkContext;
        _options = options;
    }

    public async Task Handle(SetXmlProcessorRequest message)
    {
        _logger.LogInformation($"{nameof(SetXmlProcessorHandler)} triggered by {_linkContext.GetBus()}");

        try
        {
            // CreateDirectory also creates missing parent folders. A null path fails Exists, so
            // CreateDirectory then throws and the outer catch replies with failure.
            if (!Directory.Exists(message.XmlProcessor.DropPath))
            {
                Directory.CreateDirectory(message.XmlProcessor.DropPath);
            }

            if (!Directory.Exists(message.XmlProcessor.ProcessingPath))
            {
                Directory.CreateDirectory(message.XmlProcessor.ProcessingPath);
            }

            if (!Directory.Exists(message.XmlProcessor.SentPath))
            {
                Directory.CreateDirectory(message.XmlProcessor.SentPath);
            }

            if (!Directory.Exists(message.XmlProcessor.ErrorPath))
            {
                Directory.CreateDirectory(message.XmlProcessor.ErrorPath);
            }

            if (!Directory.Exists(message.XmlProcessor.RetrievePath))
            {
                Directory.CreateDirectory(message.XmlProcessor.RetrievePath);
            }

            // Stays null when access setup succeeds or is skipped, so the reply then carries no
            // message.
            var warningMessage = default(string);
            try
            {
                // The access step runs only on Windows; elsewhere it is skipped.
                if (OperatingSystem.IsWindows())
                {
                    AppDataPaths.EnsureReadWriteAccessIsSetForCurrentUser();
                }
            }
            catch (Exception exception)
            {
                warningMessage = exception.Message;
            }

            // Runs only after all five folders exist; each value is copied from the request as is.
            _options.Update(options =>
            {
                options.DropPath = message.XmlProcessor.DropPath;
                options.ErrorPath = message.XmlProcessor.ErrorPath;
                options.ProcessingPath = message.XmlProcessor.ProcessingPath;
                options.SentPath = message.XmlProcessor.SentPath;
                options.RetrievePath = message.XmlProcessor.RetrievePath;
                options.SendEnabled = message.XmlProcessor.SendEnabled;
                options.RetrieveEnabled = message.XmlProcessor.RetrieveEnabled;
                options.RetrieveFrequency = message.XmlProcessor.RetrieveFrequency;
            });

            // Success is true even when warningMessage holds an access-setup error.
            await _linkContext.GetBus().Reply(new OperationResultResponse
            {
                Success = true,
                ErrorMessage = warningMessage
            });
        }
        catch (Exception exception)
        {
            // Any folder or settings failure reports its exception message with Success false.
            await _linkContext.GetBus().Reply(new OperationResultResponse
            {
                Success = false,
                ErrorMessage = exception.Message
            });
        }
    }
}
