namespace KSeF.Link.Abstraction.Link.Models;

/// <summary>
/// Connection data for the SignalR Service channel; NS names the public key used to encrypt
/// messages.
/// </summary>
public record LinkCredential
{
    /// <summary>
    /// Nazwa klucza publicznego do szyfrowania komunikatów (link_public_key_name)
    /// </summary>
    public string NS { get; set; }
    /// <summary>
    /// Nazwa kolejki w SignalR Service
    /// </summary>
    public string Service { get; set; }
    /// <summary>
    /// Token do SignalR Service
    /// </summary>
    public string Token { get; set; }
    /// <summary>
    /// Klucz do SignalR Service
    /// </summary>
    public string Secret { get; set; }
}
