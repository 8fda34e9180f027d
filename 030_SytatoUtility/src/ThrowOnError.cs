namespace Sytato.Utility
{
    /// <summary>
    /// Enum instead of bool so call sites read as ThrowOnError.True.
    /// </summary>
    public enum ThrowOnError
    {
        False,
        True
    }
}
