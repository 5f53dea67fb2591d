/*
 * Reply to a ping, carrying the ping and pong timestamps and a version string.
 */
using System;

namespace KSeF.Link.Daemon.Models.Responses;

public class PingResponse
{
    public long PingTimestamp { get; set; }
    public long PongTimestamp { get; set; }
    public string Version { get; set; }
}
