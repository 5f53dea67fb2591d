namespace KSeF.Link.Agent.Models.Db;

/// <summary>
/// Powiązanie zapytania z zadaniem
/// </summary>
public record CallbackJobId
{
    /// <summary>
    /// Id zapytania
    /// </summary>
    public string? ResultId { get; set; }
    
    /// <summary>
    /// Id zadania
    /// </summary>
    public string? JobId { get; set; }
    
    /// <summary>
    /// Data powiązania
    /// </summary>
    public DateTime Updated { get; set; }
}
