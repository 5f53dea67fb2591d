namespace KSeF.Link.Abstraction.KSeF.Models.Responses;

/// <summary>
/// Identifier and Challenge are non-nullable in type only; nothing here ensures they are set after
/// deserialization.
/// </summary>
public record AuthChallengeResponse() : ResponseBase
{
    /// <summary>
    /// Token wyzwania
    /// </summary>
    public string Identifier { get; set; }

    /// <summary>
    /// Wyzwanie Autoryzacyjne
    /// </summary>
    public string Challenge { get; set; }
}
