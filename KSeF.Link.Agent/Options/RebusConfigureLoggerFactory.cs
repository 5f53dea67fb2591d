/*
 * Sends Rebus library logging into Microsoft.Extensions.Logging. Configure installs the
 * LoggerFactory adapter on the Rebus logging configurer. Rebus asks that adapter for a logger per
 * type, and gets a Log that wraps an ILogger made for that type. Each Log method merges the Rebus
 * message with its arguments through the factory's RenderString, then writes the finished text at
 * the matching level.
 */
using Microsoft.Extensions.Logging;
using Rebus.Config;
using Rebus.Logging;

namespace KSeF.Link.Agent.Options;

/// <summary>
/// Logi biblioteki Rebus kierowane do logowania aplikacji (ILoggerFactory).
/// </summary>
internal static class RebusConfigureLoggerFactory
{
    public static void Configure(RebusLoggingConfigurer configurer, ILoggerFactory loggerFactory)
        => configurer.Use(new LoggerFactory(loggerFactory));

    private sealed class LoggerFactory(ILoggerFactory loggerFactory) : AbstractRebusLoggerFactory
    {
        /// <summary>
        /// One ILogger is made for each requesting type, so log categories follow the Rebus type
        /// names.
        /// </summary>
        protected override ILog GetLogger(Type type) => new Log(loggerFactory.CreateLogger(type), this);

        private sealed class Log(ILogger logger, LoggerFactory factory) : ILog
        {
            /// <summary>
            /// The arguments are merged into the text before logging, so the ILogger gets only the
            /// finished string.
            /// </summary>
            public void Debug(string message, params object[] objs) => logger.LogDebug(factory.RenderString(message, objs));
            public void Info(string message, params object[] objs) => logger.LogInformation(factory.RenderString(message, objs));
            public void Warn(string message, params object[] objs) => logger.LogWarning(factory.RenderString(message, objs));
            public void Warn(Exception exception, string message, params object[] objs) => logger.LogWarning(exception, factory.RenderString(message, objs));
            public void Error(Exception exception, string message, params object[] objs) => logger.LogError(exception, factory.RenderString(message, objs));
            public void Error(string message, params object[] objs) => logger.LogError(factory.RenderString(message, objs));
        }
    }
}
