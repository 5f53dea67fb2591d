/// <summary>
/// Placeholders a result webhook URL may hold, filled for each posted result, and the log prefixes
/// of the post.
/// </summary>
internal static class WebhookConst
{
    /// <summary>
    /// The result id.
    /// </summary>
    public const string InternalId = "{InternalId}";

    /// <summary>
    /// The identifier the result belongs to.
    /// </summary>
    public const string LinkRequestId = "{LinkRequestId}";

    /// <summary>
    /// The result status name.
    /// </summary>
    public const string Status = "{Status}";

    /// <summary>
    /// The number of KSeF errors.
    /// </summary>
    public const string KsefErrors = "{KsefErrors}";

    /// <summary>
    /// The number of Link errors.
    /// </summary>
    public const string LinkErrors = "{LinkErrors}";

    public const string CALLBACK_FINISHED = "Webhook posted: ";

    public const string CALLBACK_TIMEOUT = "Webhook not accepted: ";
}
