namespace Sytato.Utility
{
    /// <summary>
    /// Whether the holder takes responsibility for the referenced object.
    /// </summary>
    public enum Ownership { None, Owns,
        // names callers use for the same two choices
        Owned = Owns, Own = Owns, DoNotOwn = None, Left = None }
}
