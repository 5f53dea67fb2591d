/*
 * Request to add an identifier in a named environment, with an optional authorisation token and an
 * override flag.
 */
using System;

namespace KSeF.Link.Daemon.Models.Requests;

public record AddIdentifierRequest : BaseRequest
{
    public string Identifier { get; set; }
    public string Environment { get; set; }
    public string? AuthorisationToken { get; set; }
    public bool Override { get; set; }
}
