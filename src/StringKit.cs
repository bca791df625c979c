/// <summary>
/// String helpers.
/// </summary>
public static class StringKit
{
    public static string CombineString(params string[] parts)
    {
        return string.Concat(parts);
    }
}
