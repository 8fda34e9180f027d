/*
 * SyncId is an immutable identifier for a synced item. It holds a document id, a kind and, for
 * line, fragment and word kinds, a secondary id. TryParse and Parse read the slash-separated
 * string form. The Create factories validate the parts and build an id directly, and Render writes
 * the string form back. The two static tables translate between a path segment and a SyncItemKind
 * in both directions. Equality and hashing use the kind, the document id and the secondary id that
 * belongs to that kind.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class SyncId : IEquatable<SyncId>
    {
        /// <summary>
        /// Upper bound on wordNumberId length, checked by CreateWordId.
        /// </summary>
        private const Int32 c_maxWordNumberIdLength = 50;

        /// <summary>
        /// Maps the second path segment to a kind. DocumentHeading has no entry because a heading
        /// id is the bare document id with no segment. Lookups are ordinal and case-sensitive, so
        /// "Lines" does not match.
        /// </summary>
        private static readonly ReadOnlyDictionary<String, SyncItemKind> s_mappings = DictionaryUtility.AsReadOnly(
            new Dictionary<String, SyncItemKind>
            {
                { "lines", SyncItemKind.LineDefinition },
                { "fragments", SyncItemKind.Fragment },
                { "words", SyncItemKind.Word },
                { "prefs", SyncItemKind.Preferences }
            });

        /// <summary>
        /// Built from s_mappings so the two tables cannot drift apart; ToDictionary would throw at
        /// type load if two segments mapped to the same kind.
        /// </summary>
        private static readonly ReadOnlyDictionary<SyncItemKind, String> s_reverseMappings = DictionaryUtility.AsReadOnly(
            s_mappings.ToDictionary(x => x.Value, x => x.Key));

        private readonly SyncItemKind m_kind;
        private readonly String m_docId;
        /// <summary>
        /// Null for DocumentHeading and Preferences ids, and set for every other kind.
        /// </summary>
        private readonly String m_secondaryId;

        /// <summary>
        /// Returns null if unable to parse the sync ID string.
        /// </summary>
        public static SyncId TryParse(String syncId)
        {
            //reference/lines/1
            //reference/fragments/hebrew/1-1!5.1
            //reference/words/1BP_IQn9PwobB93fp7LqAkKE
            //reference/prefs

            if (syncId.IsNullOrWhiteSpace())
                return null;

            // At most three parts are taken, so in "doc/fragments/hebrew/1-1" the secondary id
            // "hebrew/1-1" keeps its slash.
            String[] parts = syncId.Split(new[] { '/' }, 3);

            String docId = parts[0];

            // A string with no slash is a heading id, for example "reference" gives
            // DocumentHeading with DocId "reference".
            if (parts.Length == 1)
                return new SyncId(SyncItemKind.DocumentHeading, docId, null);

            SyncItemKind kind;

            // An unknown segment gives null. A trailing slash such as "reference/" splits into
            // "reference" and "", and "" has no mapping.
            if (!s_mappings.TryGetValue(parts[1], out kind))
                return null;

            if (kind == SyncItemKind.Preferences)
            {
                // Preferences must end at the segment, so "reference/prefs/x" is rejected.
                if (parts.Length != 2)
                    return null;

                return new SyncId(kind, docId, null);
            }

            // Lines, fragments and words need a third part, so "reference/lines" returns null.
            if (parts.Length != 3)
                return null;

            // Catches an empty tail such as "reference/lines/".
            if (parts[2].IsNullOrEmpty())
                return null;

            return new SyncId(kind, docId, parts[2]);
        }

        /// <summary>
        /// Throws on null, empty, or invalid document ID.
        /// </summary>
        public static SyncId Parse(String syncId)
        {
            // Null is reported as ArgumentNullException before delegating. Every other string that
            // TryParse rejects, including empty and whitespace, becomes ArgumentException.
            if (syncId == null)
                throw new ArgumentNullException("syncId");

            SyncId result = TryParse(syncId);

            if (result == null)
                throw new ArgumentException("syncId must be a valid SyncId.", "syncId");

            return result;
        }

        /// <summary>
        /// Each factory checks null, empty and whitespace separately so that each case gets its own
        /// exception and message.
        /// </summary>
        public static SyncId CreateHeadingId(String docId)
        {
            if (docId == null)
                throw new ArgumentNullException("docId");
            if (docId.Length == 0)
                throw new ArgumentException("docId must not be empty.", "docId");
            if (docId.IsNullOrWhiteSpace())
                throw new ArgumentException("docId must not be whitespace.", "docId");

            return new SyncId(SyncItemKind.DocumentHeading, docId, null);
        }

        public static SyncId CreateLineId(String docId, String lineId)
        {
            if (docId == null)
                throw new ArgumentNullException("docId");
            if (docId.Length == 0)
                throw new ArgumentException("docId must not be empty.", "docId");
            if (docId.IsNullOrWhiteSpace())
                throw new ArgumentException("docId must not be whitespace.", "docId");
            if (lineId == null)
                throw new ArgumentNullException("lineId");
            if (lineId.Length == 0)
                throw new ArgumentException("lineId must not be empty.", "lineId");
            if (lineId.IsNullOrWhiteSpace())
                throw new ArgumentException("lineId must not be whitespace.", "lineId");

            return new SyncId(SyncItemKind.LineDefinition, docId, lineId);
        }

        public static SyncId CreateFragmentId(String docId, String reference)
        {
            if (docId == null)
                throw new ArgumentNullException("docId");
            if (docId.Length == 0)
                throw new ArgumentException("docId must not be empty.", "docId");
            if (docId.IsNullOrWhiteSpace())
                throw new ArgumentException("docId must not be whitespace.", "docId");
            if (reference == null)
                throw new ArgumentNullException("reference");
            if (reference.Length == 0)
                throw new ArgumentException("reference must not be empty.", "reference");
            if (reference.IsNullOrWhiteSpace())
                throw new ArgumentException("reference must not be whitespace.", "reference");

            return new SyncId(SyncItemKind.Fragment, docId, reference);
        }

        /// <summary>
        /// wordNumberId is checked for null, for being empty and for length above
        /// c_maxWordNumberIdLength, rather than for whitespace.
        /// </summary>
        public static SyncId CreateWordId(String docId, String wordNumberId)
        {
            if (docId == null)
                throw new ArgumentNullException("docId");
            if (docId.Length == 0)
                throw new ArgumentException("docId must not be empty.", "docId");
            if (docId.IsNullOrWhiteSpace())
                throw new ArgumentException("docId must not be whitespace.", "docId");
            if (wordNumberId == null)
                throw new ArgumentNullException("wordNumberId");
            if (wordNumberId.Length == 0)
                throw new ArgumentException("wordNumberId must not be empty.", "wordNumberId");
            if (wordNumberId.Length > c_maxWordNumberIdLength)
                throw new ArgumentException("wordNumberId length must not exceed {0} characters.".FormatInvariant(c_maxWordNumberIdLength), "wordNumberId");

            return new SyncId(SyncItemKind.Word, docId, wordNumberId);
        }

        public static SyncId CreatePreferencesId(String docId)
        {
            if (docId == null)
                throw new ArgumentNullException("docId");
            if (docId.Length == 0)
                throw new ArgumentException("docId must not be empty.", "docId");
            if (docId.IsNullOrWhiteSpace())
                throw new ArgumentException("docId must not be whitespace.", "docId");

            return new SyncId(SyncItemKind.Preferences, docId, null);
        }

        /// <summary>
        /// A non-SyncId argument becomes null through the "as" cast, and the typed Equals then
        /// returns false.
        /// </summary>
        public override Boolean Equals(Object obj) { return obj != null && Equals(obj as SyncId); }

        public override Int32 GetHashCode()
        {
            // Heading and preferences ids leave out the secondary id, which is null for them. This
            // keeps the hash consistent with Equals, whose kind-specific accessors also yield null
            // for these kinds.
            if (m_kind == SyncItemKind.DocumentHeading || m_kind == SyncItemKind.Preferences)
                return HashCodeUtility.CombineHashCodes(m_kind.GetHashCode(), m_docId.GetHashCode());
            return HashCodeUtility.CombineHashCodes(m_kind.GetHashCode(), m_docId.GetHashCode(), m_secondaryId.GetHashCode());
        }

        public Boolean Equals(SyncId other) { 
            if (other == null)
                return false;

            // Once the kinds match, at most one of LineId, FragmentId and WordId is non-null, so
            // this compares the secondary id only for kinds that have one. String == is an ordinal
            // comparison.
            return other.Kind == this.Kind
                && other.DocId == this.DocId
                && other.LineId == this.LineId
                && other.FragmentId == this.FragmentId
                && other.WordId == this.WordId;
        }

        /// <summary>
        /// Produces the form that TryParse reads. For example, CreateFragmentId("reference",
        /// "hebrew/1-1!5.1") renders "reference/fragments/hebrew/1-1!5.1", and the three-way split
        /// keeps the slash inside the fragment id. This round trip holds only while the document id
        /// contains no '/'.
        /// </summary>
        public String Render()
        {
            if (m_kind == SyncItemKind.DocumentHeading)
                return m_docId;
            if (m_kind == SyncItemKind.Preferences)
                return "{0}/{1}".FormatInvariant(m_docId, Map(m_kind));
            return "{0}/{1}/{2}".FormatInvariant(m_docId, Map(m_kind), m_secondaryId);
        }

        public SyncItemKind Kind { get { return m_kind; } }

        public String DocId { get { return m_docId; } }

        /// <summary>
        /// LineId, FragmentId and WordId each return the shared secondary id only when the kind
        /// matches, and null otherwise.
        /// </summary>
        public String LineId { get { return m_kind == SyncItemKind.LineDefinition ? m_secondaryId : null; } }

        public String FragmentId { get { return m_kind == SyncItemKind.Fragment ? m_secondaryId : null; } }

        public String WordId { get { return m_kind == SyncItemKind.Word ? m_secondaryId : null; } }

        /// <summary>
        /// Private so that public construction goes through the factories or TryParse.
        /// </summary>
        private SyncId(SyncItemKind kind, String docId, String secondaryId)
        {
            m_kind = kind;
            m_docId = docId;
            m_secondaryId = secondaryId;
        }

        private static String Map(SyncItemKind kind)
        {
            // Gives null for DocumentHeading, but Render never calls Map for that kind.
            return s_reverseMappings.GetValueOrDefault(kind);
        }
    }
}
