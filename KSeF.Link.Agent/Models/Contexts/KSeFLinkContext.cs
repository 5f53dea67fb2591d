using System.Collections.Concurrent;

namespace KSeF.Link.Agent.Models.Contexts;

/// <summary>
/// Kontekst linku
/// </summary>
public record KSeFLinkContext
{
    /// <summary>
    /// Klucz kontekstu w danych zadania
    /// </summary>
    public const string Key = AgentConstants.JobParams.KSeFLinkContext;

    /// <summary>
    /// Nr seryjny certyfikatu
    /// </summary>
    public string? SN { get; set; }
    
    /// <summary>
    /// Id linku
    /// </summary>
    public string? Id { get; set; }
    
    /// <summary>
    /// Identyfikator podatkowy dostawcy KSeF
    /// </summary>
    public string? NS { get; set; }

    /// <summary>
    /// Sekret potwierdzenia otrzymania wyjściowego wyniku pobrania faktur
    /// </summary>
    public string? Secret { get; set; }
    
    /// <summary>
    /// Identyfikator podatkowy jednostki
    /// </summary>
    public string? Identifier { get; set; }
    
    /// <summary>
    /// Nazwa kolejki
    /// </summary>
    public string? QueueName { get; set; }
    
    /// <summary>
    /// Each property is nullable, and a null value prints as empty brackets, for example "SN: []".
    /// </summary>
    public override string ToString()
    {
        return $"SN: [{SN}], Id: [{Id}], NS: [{NS}], Identyfikator podatkowy: [{Identifier}], Nazwa kolejki: [{QueueName}]";
    }
}
