namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Parse is 0 and therefore the default.
    /// </summary>
    public enum ParseType
    {
        Parse,
        MultiParse,
        Detect
    }
}
