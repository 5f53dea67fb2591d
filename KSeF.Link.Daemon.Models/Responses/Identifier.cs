/*
 * Describes an identifier by its NIP and environment, together with the roles it holds.
 */
using System;

namespace KSeF.Link.Daemon.Models.Responses;

public record Identifier
{
    public string NIP { get; set; }
    public string Environment { get; set; }
    public string[] Roles { get; set; }
}
