namespace Lorvinix.Documents.Contracts.NotesDocs.V1 {
  /// <summary>
  /// Unlike the item kind, None is last here, so the default value zero means Highlight, not
  /// unspecified. Values follow declaration order.
  /// </summary>
  public enum NotesItemMarkupKind {
    /// <summary>
    /// Indicates a highlight markup.
    /// </summary>
    Highlight,

    /// <summary>
    /// Indicates a glow markup.
    /// </summary>
    Glow,

    /// <summary>
    /// Indicates an underline markup.
    /// </summary>
    Underline,

    /// <summary>
    /// Indicates a double underline markup.
    /// </summary>
    DoubleUnderline,

    /// <summary>
    /// Indicates a custom markup.
    /// </summary>
    Custom,

    /// <summary>
    /// Indicates that markup is not specified.
    /// </summary>
    None
  }
}
