/*
 * Groups result details into dictionaries: free-form info and jobs, string-valued files, and KSeF
 * and Link error texts keyed by integer code. Each dictionary starts empty, so a new instance
 * accepts entries without null checks.
 */
using System.Collections.Generic;

namespace KSeF.Link.Daemon.Models.Responses;

public record Details
{
    public Dictionary<string, object> Info { get; set; } = new Dictionary<string, object>();
    public Dictionary<string, string> Files { get; set; } = new Dictionary<string, string>();
    public Dictionary<string, object> Jobs { get; set; } = new Dictionary<string, object>();
    public Dictionary<int, string> KsefErrors { get; set; } = new Dictionary<int, string>();
    public Dictionary<int, string> LinkErrors { get; set; } = new Dictionary<int, string>();
}
