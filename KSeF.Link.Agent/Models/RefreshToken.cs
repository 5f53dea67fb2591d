namespace KSeF.Link.Agent.Models;

/// <summary>
/// Odświerzanie tokenem dostępowym
/// </summary>
public record RefreshToken(string Token, DateTimeOffset Expires);
