namespace Sytato.Utility
{
    /// <summary>
    /// Enum instead of bool so call sites read as ThrowOnError.True.
    /// </summary>
    public enum ThrowOnError
    {
        False,
        True,

        // names callers use for the same two choices
        Throw = True,
        Yes = True,
        Error = True,
        No = False,
        DoNotThrow = False,
        DontThrow = False,
        Nothrow = False,
        Return = False,
        DontError = False,
    }
}
