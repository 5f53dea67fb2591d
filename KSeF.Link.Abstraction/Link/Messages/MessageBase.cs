namespace KSeF.Link.Abstraction.Link.Messages;

/// <summary>
/// Common header of every Link message; derived records prepend their own fields in ToString.
/// </summary>
public abstract record MessageBase
{
    /// <summary>
    /// Numer kolejny wiadomości (sequence number)
    /// </summary>
    public string SN { get; set; }
    /// <summary>
    /// Identyfikator wiadomości
    /// </summary>
    public string Id { get; set; }
    /// <summary>
    /// Nazwa klucza publicznego do szyfrowania komunikatów (link_public_key_name)
    /// </summary>
    public string NS { get; set; }
    /// <summary>
    /// Identyfikator instancji Link Service
    /// </summary>
    public string Identifier { get; set; }
    /// <summary>
    /// Klucz do SignalR Service
    /// </summary>
    public string Secret { get; set; }

    /// <inheritdoc/>
    public override string ToString()
        => $"SN: {this.SN}; Id: {this.Id}; NS: {this.NS}; Identifier: {this.Identifier}";
}
