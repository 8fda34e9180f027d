namespace Lorvinix.Documents.Contracts.NotesDocs.V3 {
  /// <summary>
  /// None is first, so it gets the default value zero and an uninitialized kind reads as not known.
  /// Values follow declaration order, so new kinds belong at the end.
  /// </summary>
  public enum NotesItemKind {
    /// <summary>
    /// Item kind is not known.
    /// </summary>
    None,

    /// <summary>
    /// Specifies an unattached note.
    /// </summary>
    Unattached,

    /// <summary>
    /// Specifies a note that references a particular
    /// biblical passage.
    /// </summary>
    Reference,

    /// <summary>
    /// Specifies a note whose content references a lexicon entry.
    /// </summary>
    Headword,

    /// <summary>
    /// Specifies a note that is attached to a range of text.
    /// </summary>
    TextRange,

    /// <summary>
    /// Specifies a note that is attached to a Wikipedia article.
    /// </summary>
    Wikipedia,
  }
}
