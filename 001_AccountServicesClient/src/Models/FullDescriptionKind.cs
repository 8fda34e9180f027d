namespace AccountServices.Models
{
    /// <summary>
    /// Which form of a full description the service returns: the raw wiki text or the formatted one.
    /// </summary>
    public enum FullDescriptionKind
    {
        Raw,
        Formatted,
    }
}
