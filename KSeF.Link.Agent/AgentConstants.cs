namespace KSeF.Link.Agent;

/// <summary>
/// Names the agent reads and writes: job data keys and settings.
/// </summary>
public static class AgentConstants
{
    /// <summary>
    /// Name of the root scheduler (Heartbeat, RefreshToken, LinkBackground).
    /// </summary>
    public const string RootSchedulerName = "Initial";

    /// <summary>
    /// Keys of a job's data map (BaseAgentJob.GetParams writes them, the jobs read them).
    /// </summary>
    public static class JobParams
    {
        /// <summary>
        /// The job's retry counter; ScheduleRetry reads and raises it under the same key.
        /// </summary>
        public const string RetryCount = KSeFLinkContextKeys.RetryCount;
        public const string KSeFLinkContext = nameof(Models.Contexts.KSeFLinkContext);
        public const string Reschedule = nameof(Reschedule);
        public const string RetryInterval = nameof(RetryInterval);
    }

    /// <summary>
    /// Settings (top-level keys of the settings file or environment variables).
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Base address of the Link service that takes callbacks, files and heartbeats.
        /// </summary>
        public const string CallbackUrl = nameof(CallbackUrl);
        /// <summary>
        /// Base address of the Link service's token refresh (POST auth/refresh); without it the token's "kid" picks one.
        /// </summary>
        public const string RefreshTokenUrl = nameof(RefreshTokenUrl);
        public const string HeartbeatIntervalSeconds = nameof(HeartbeatIntervalSeconds);
        public const string RefreshTokenIntervalSeconds = nameof(RefreshTokenIntervalSeconds);
        public const string LinkBackgroundIntervalSeconds = nameof(LinkBackgroundIntervalSeconds);
    }
}

/// <summary>
/// Keys ScheduleRetry writes into a retry trigger's data map.
/// </summary>
public static class KSeFLinkContextKeys
{
    public const string RetryCount = nameof(RetryCount);
    public const string Retry_TriggerName = nameof(Retry_TriggerName);
    public const string Retry_TriggerGroup = nameof(Retry_TriggerGroup);
    public const string Retry_TriggerFireTimeUtc = nameof(Retry_TriggerFireTimeUtc);
}
