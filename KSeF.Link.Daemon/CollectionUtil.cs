/// <summary>
/// True only for a non-null sequence with at least one element.
/// </summary>
internal static class CollectionUtil
{
    public static bool HasItems<T>(IEnumerable<T>? items) => items != null && items.Any();
}
