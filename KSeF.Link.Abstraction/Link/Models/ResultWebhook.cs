namespace KSeF.Link.Abstraction.Link.Models;
/// <summary>
/// Where and how a finished result is posted; PostFiles decides whether files are sent as well as
/// the status.
/// </summary>
public record ResultWebhook
{
    /// <summary>
    /// Identyfikator wiadomości
    /// </summary>
    public string Id { get; set; }
    /// <summary>
    /// Link Service instance identifier.
    /// </summary>
    public string Identifier { get; set; }
    /// <summary>
    /// Finish status.
    /// </summary>
    public string Status { get; set; }
    /// <summary>
    /// Should files also be posted?
    /// </summary>
    public bool PostFiles { get; set; }
    /// <summary>
    /// Webhook URL
    /// </summary>
    public string Url { get; set; }
}
