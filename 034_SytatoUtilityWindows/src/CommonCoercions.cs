namespace Sytato.Utility.Windows
{
/// <summary>
/// Defines common WPF coercion functions.
/// </summary>
public static class CommonCoercions
{
    /// <summary>
    /// Coerces null strings to empty strings.
    /// </summary>
    public static object CoerceNullStringToEmpty(string strValue)
    {
        // Used as a coercion callback so the property never holds null.
        return strValue ?? string.Empty;
    }
}
}
