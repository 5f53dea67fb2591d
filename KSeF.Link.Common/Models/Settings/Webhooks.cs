/*
 * Settings holding the result webhooks, an empty list unless configured.
 */
using KSeF.Link.Abstraction.Link.Models;

namespace KSeF.Link.Common.Models.Settings;

public class Webhooks()
{
    public List<ResultWebhook> ResultWebhooks { get; set; } = [];
}
