using System.Globalization;

/// <summary>
/// Gives the program's hidden strings by key: the key's decimal digits.
/// </summary>
internal static class StringTable
{
    public static string Get(int key) => key.ToString(CultureInfo.InvariantCulture);
}
