namespace Lorvinix.InterlinearDocumentServices
{
    /// <summary>
    /// Each kind except DocumentHeading has a path segment in SyncId.
    /// </summary>
    public enum SyncItemKind
    {
        DocumentHeading,
        LineDefinition,
        Fragment,
        Word,
        Preferences,

        // The names the client library uses for the same kinds.
        Heading = DocumentHeading,
        Line = LineDefinition,
        DocumentItem = DocumentHeading,
        // The names 020's interlinear manager uses.
        Document = DocumentHeading,
        WordDocument = DocumentHeading,
        Segment = Word,
        Preference = Preferences,
    }
}
