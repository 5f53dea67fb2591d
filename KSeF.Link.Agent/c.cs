using System.Globalization;

namespace KSeF.Link.Agent;

/// <summary>
/// The agent's hidden strings: a key stands for a text of the program; this gives the key's digits.
/// </summary>
internal static class c
{
    public static string fg(int n) => n.ToString(CultureInfo.InvariantCulture);
}
