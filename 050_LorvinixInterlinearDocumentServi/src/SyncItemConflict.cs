/*
 * Holds one conflict on a sync item as an id plus four versions of the item: original, conflict,
 * submitted and recommended. All of them are fixed at construction and exposed read-only.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class SyncItemConflict
    {
        private readonly String m_id;
        private readonly SyncItem m_original;
        private readonly SyncItem m_conflict;
        private readonly SyncItem m_submitted;
        private readonly SyncItem m_recommended;

        /// <summary>
        /// The id must be non-empty, and conflict, submitted and recommended must be non-null.
        /// Original is the only one allowed to be null.
        /// </summary>
        public SyncItemConflict(String id, SyncItem original, SyncItem conflict, SyncItem submitted, SyncItem recommended)
        {
            if (id == null)
                throw new ArgumentNullException("id");
            if (id.Length == 0)
                throw new ArgumentException("id must not be empty.", "id");
            if (conflict == null)
                throw new ArgumentNullException("conflict");
            if (submitted == null)
                throw new ArgumentNullException("submitted");
            if (recommended == null)
                throw new ArgumentNullException("recommended");

            m_id = id;
            m_original = original;
            m_conflict = conflict;
            m_submitted = submitted;
            m_recommended = recommended;
        }

        public String Id { get { return m_id; } }

        public SyncItem Original { get { return m_original; } }

        public SyncItem Conflict { get { return m_conflict; } }

        public SyncItem Submitted { get { return m_submitted; } }

        public SyncItem Recommended { get { return m_recommended; } }
    }
}
