namespace KSeF.Link.Common.Models;

/// <summary>
/// Represents a message for updating cache entries.
/// </summary>
public record CacheUpdateMessage
{
    /// <summary>The type of the value being cached.</summary>
    public Type Type { get; init; }

    /// <summary>The key used to identify the cache entry.</summary>
    public string CacheKey { get; init; }

    /// <summary>The expiration time for the cache entry.</summary>
    public TimeSpan CacheExpiration { get; init; }

    /// <summary>The value to be cached.</summary>
    public object Value { get; init; }
}
