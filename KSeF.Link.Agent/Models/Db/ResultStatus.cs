using KSeF.Link.Common.Models.Callback;

namespace KSeF.Link.Agent.Models.Db;

/// <summary>
/// Status wyniku
/// </summary>
public record ResultStatus
{
    /// <summary>
    /// Utwórz z domyślną wartościa
    /// </summary>
    public ResultStatus()
    {
    }
    
    /// <summary>
    /// Utwórz z params
    /// </summary>
    /// <param name="resultId"></param>
    /// <param name="identifier"></param>
    /// <param name="status"></param>
    public ResultStatus(string? resultId, string? identifier, CallbackStatus status)
    {
        // Both ids may be null; nothing here checks them before they are stored.
        ResultId = resultId;
        Identifier = identifier;
        // Status is taken as given. The parameterless constructor leaves it at the enum's default
        // value.
        Status = status;
    }
    
    /// <summary>
    /// Id zapytania
    /// </summary>
    public string? ResultId { get; set; }
    
    /// <summary>
    /// Identyfikator podatkowy jednostki
    /// </summary>
    public string? Identifier { get; set; }
    
    /// <summary>
    /// Status wyniku
    /// </summary>
    public CallbackStatus Status { get; set; }
}
