namespace Sytato.Utility
{
    /// <summary>
    /// None, a single wrapped object, a wrapped list, or a wrapped struct.
    /// </summary>
    public enum ObjectiveCWrapperKind
    {
        None,
        Normal,
        List,
        Struct
    }
}
