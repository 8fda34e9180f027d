namespace Lorvinix.Documents.Contracts.NotesDocs.V1 {
    /// <summary>
    /// Provides static utility methods for working with revision data.
    /// </summary>
    public static class NotesItemRevisionDataUtility {
        /// <summary>
        /// Gets the revision id object from this instance.
        /// </summary>
        public static NotesItemRevisionId GetRevisionId(this NotesItemRevisionData data) {
            // Only Id and Revision are copied; HasV3Data stays false on the new id.
            return new NotesItemRevisionId {Id = data.Id, Revision = data.Revision};
        }
    }
}
