namespace Sytato.Utility
{
    /// <summary>
    /// None, a single wrapped object, or a wrapped list.
    /// </summary>
    public enum ObjectiveCWrapperKind
    {
        None,
        Normal,
        List
    }
}
