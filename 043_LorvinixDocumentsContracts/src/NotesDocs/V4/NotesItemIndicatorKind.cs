namespace Lorvinix.Documents.Contracts.NotesDocs.V4 {
  /// <summary>
  /// No explicit values are assigned, so each member's number follows its position. Inserting or
  /// reordering members changes the numbers of those after it wherever they are stored as integers.
  /// </summary>
  public enum NotesItemIndicatorKind {
    /// <summary>
    /// Indicates an empty rectangle.
    /// </summary>
    Box,

    /// <summary>
    /// Indicates an exclamation mark (!).
    /// </summary>
    Exclamation,

    /// <summary>
    /// Indicates an X.
    /// </summary>
    X,

    /// <summary>
    /// Indicates a question mark (?).
    /// </summary>
    Question,
    
    /// <summary>
    /// Indicates an empty circle.
    /// </summary>
    Circle,

    /// <summary>
    /// Indicates an empty triangle.
    /// </summary>
    Triangle,

    /// <summary>
    /// Indicates a star.
    /// </summary>
    Star,
    
    /// <summary>
    /// Indicates a hidden note.
    /// </summary>
    Hidden
  }
}
