/*
 * Collects extra details for a callback in four optional dictionaries: general info, files, KSeF
 * errors and link errors. Each dictionary is created only on the first matching Add call. ToString
 * flattens whatever is present into a single line.
 */
using KSeF.Link.Abstraction.Link.Models;

namespace KSeF.Link.Common.Models.Callback;

public record Details
{
    public Dictionary<string, object>? Info { get; set; }

    public Dictionary<string, string>? Files { get; set; }

    public Dictionary<int, string>? KsefErrors { get; set; }

    public Dictionary<int, string>? LinkErrors { get; set; }

    /// <summary>
    /// TryAdd keeps the first value for a key, so a later call with the same key is silently
    /// ignored.
    /// </summary>
    public void AddInfo(string key, object value)
    {
        Info ??= [];

        Info.TryAdd(key, value);
    }

    public void AddFile(string key, string value)
    {
        Files ??= [];

        Files.TryAdd(key, value);
    }

    public void AddKsefError(int key, string value)
    {
        KsefErrors ??= [];

        KsefErrors.TryAdd(key, value);
    }

    /// <summary>
    /// Stores the Error enum by its integer value, so LinkErrors keys are plain ints.
    /// </summary>
    public void AddLinkError(Error key, string value)
    {
        LinkErrors ??= [];

        LinkErrors.TryAdd((int)key, value);
    }

    /// <summary>
    /// Info entries get no heading, while the other sections are labelled. A ", " separator is
    /// added only when text already comes before a section. If every dictionary is null or empty,
    /// the result is an empty string.
    /// </summary>
    public override string ToString()
    {
        var sb = new System.Text.StringBuilder();

        if (Info != null && Info.Any())
        {
            sb.Append($"{string.Join(", ", Info.Select(x => $"{x.Key}: {x.Value}"))}");
        }

        if (Files != null && Files.Any())
        {
            sb.Append($"{(sb.Length > 0 ? ", " : string.Empty)}Files: {string.Join(", ", Files.Select(x => $"{x.Key}: {x.Value}"))}");
        }

        if (KsefErrors != null && KsefErrors.Any())
        {
            sb.Append($"{(sb.Length > 0 ? ", " : string.Empty)}KsefErrors: {string.Join(", ", KsefErrors.Select(x => $"{x.Key}: {x.Value}"))}");
        }

        if (LinkErrors != null && LinkErrors.Any())
        {
            sb.Append($"{(sb.Length > 0 ? ", " : string.Empty)}LinkErrors: {string.Join(", ", LinkErrors.Select(x => $"{x.Key}: {x.Value}"))}");
        }

        return sb.ToString();
    }
}
