namespace KSeF.Link.Agent.Models.Db;

/// <summary>
/// Data aktualizacji wyniku pobrania faktur
/// </summary>
public record ResultUpdate
{
    /// <summary>
    /// Utwórz z domyślną wartościa
    /// </summary>
    public ResultUpdate()
    {
    }
    
    /// <summary>
    /// Utwórz z id zapytania
    /// </summary>
    /// <param name="resultId"></param>
    public ResultUpdate(string resultId)
    {
        // Each call takes a new timestamp, so rebuilding the record for the same id moves Updated
        // forward.
        ResultId = resultId;
        // The time is stored in UTC, so compare it only with other UTC times, such as
        // DateTime.UtcNow.
        Updated = DateTime.UtcNow;
    }
    
    /// <summary>
    /// Id zapytania
    /// </summary>
    public string? ResultId { get; set; }
    
    /// <summary>
    /// Data operacji
    /// </summary>
    public DateTime Updated { get; set; }
}
