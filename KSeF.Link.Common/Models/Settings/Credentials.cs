/*
 * Settings holding a list of KSeF credentials, empty by default, plus one Link credential.
 */
using KSeF.Link.Abstraction.Link.Models;

namespace KSeF.Link.Common.Models.Settings;

public class Credentials()
{
    public List<KsefCredential> KSeF { get; set; } = [];

    public LinkCredential Link { get; set; }
}
