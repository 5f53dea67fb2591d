namespace KSeF.Link.Agent.Models.Db;

/// <summary>
/// Plik z pobranej faktury
/// </summary>
public record ResultFile
{
    /// <summary>
    /// Utwótz z domyślną wartościa
    /// </summary>
    public ResultFile()
    {
    }
    
    /// <summary>
    /// Utwórz z id zapytania i losowym id pliku
    /// </summary>
    /// <param name="resultId"></param>
    public ResultFile(string resultId)
    {
        // ResultId links the file to its query result. Many ResultFile records may share one
        // ResultId.
        ResultId = resultId;
        // A new Guid is created on every call, so two files for the same ResultId always get
        // different FileIds.
        FileId = Guid.NewGuid().ToString();
    }
    
    /// <summary>
    /// Id zapytania
    /// </summary>
    public string? ResultId { get; set; }
    
    /// <summary>
    /// Id zapisanego pliku
    /// </summary>
    public string? FileId { get; set; }
}
