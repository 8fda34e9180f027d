namespace Sytato.Utility
{
    /// <summary>
    /// Whether the holder takes responsibility for the referenced object.
    /// </summary>
    public enum Ownership { None, Owns }
}
