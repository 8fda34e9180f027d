namespace Sytato.DigitalLibrary.GuideTransactions
{
    using System;

    using Sytato.Utility;
    using Sytato.Utility.IfNotNull;
    using Sytato.Utility.Logging;
    using Sytato.DataTypes;
    using Sytato.DataTypes.Bible;

    /// <summary>
    /// Represents a key that refers to a Bible passage.
    /// </summary>
    /// <remarks>Additionally, the <see cref="BibleReferenceGuideKey"/> can
    /// include the title of the associated Pericope Book, if any (passages
    /// that don't exist in every known translation lack a Pericope Book,
    /// however), and the resource ID of the document that contains the
    /// passage.</remarks>
    [ObjectiveCVisible]
    public sealed class BibleReferenceGuideKey :
        GuideKey, IEquatable<BibleReferenceGuideKey>
    {
        #region Logging

        /// <summary>
        /// Used only to record saved "ref" strings that fail to parse while loading.
        /// </summary>
        private static readonly Logger Log =
            LogManager.GetLogger("BibleReferenceGuideKey");

        #endregion

        private readonly BibleReference m_reference;
        private readonly string m_strPericopeTitle;
        private readonly string m_strSourceResourceId;

        /// <summary>
        /// Creates a new <see cref="BibleReferenceGuideKey"/> for the given
        /// Bible reference.
        /// </summary>
        /// <param name="reference">Must not be null.</param>
        /// <returns>Never returns null.</returns>
        public static BibleReferenceGuideKey Create(BibleReference reference)
        {
            if (reference == null)
                throw new ArgumentNullException("reference");

            // Both optional parts stay null. This is also the form that NormalizedKey produces.
            return new BibleReferenceGuideKey(reference, null, null);
        }

        /// <summary>
        /// Creates a new <see cref="BibleReferenceGuideKey"/> for the given
        /// Bible reference, in an optional context specified by the title of
        /// the Pericope Book that contains it.
        /// </summary>
        /// <param name="reference">Must not be null.</param>
        /// <param name="strPericopeTitle">Must not be null, but since
        /// optionality is designed into the <see
        /// cref="BibleReferenceGuideKey"/>, it's better to use <see
        /// cref="Create(BibleReference)"/> instead.</param>
        /// <returns>Never returns null.</returns>
        public static BibleReferenceGuideKey Create(BibleReference reference, string strPericopeTitle)
        {
            if (reference == null)
                throw new ArgumentNullException("reference");
            if (strPericopeTitle == null)
                throw new ArgumentNullException("strPericopeTitle");

            // Unlike LoadFromDictionary, this overload never yields a null title. The source ID
            // stays null.
            return new BibleReferenceGuideKey(reference, strPericopeTitle, null);
        }

        /// <summary>
        /// Creates a new <see cref="BibleReferenceGuideKey"/> for the given
        /// Bible reference, in an optional context specified by the
        /// resource ID of the source document that contains it.
        /// </summary>
        /// <param name="reference">Must not be null.</param>
        /// <param name="strSourceResourceId">May be null.</param>
        /// <returns>Never returns null.</returns>
        public static BibleReferenceGuideKey CreateWithSourceReference(
            BibleReference reference, string strSourceResourceId)
        {
            if (reference == null)
                throw new ArgumentNullException("reference");

            // A null source here gives a key equal to one from Create(reference).
            return new BibleReferenceGuideKey(reference, null, strSourceResourceId);
        }

        /// <summary>
        /// Gets the Bible reference that this key represents.
        /// </summary>
        /// <remarks>Typically refers to a passage, but may be any Bible
        /// reference.</remarks>
        public BibleReference Reference
        {
            get { return m_reference; }
        }

        /// <summary>
        /// Gets the Pericope Book title that should contain this Bible
        /// reference, if any.
        /// </summary>
        public string PericopeTitle
        {
            get { return m_strPericopeTitle; }
        }

        /// <summary>
        /// Gets the resource ID of the document that contains this Bible
        /// reference, if any.
        /// </summary>
        public string SourceResourceId
        {
            get { return m_strSourceResourceId; }
        }

        /// <summary>
        /// Gets the kind of key this is, in this case <see
        /// cref="GuideKeyKind.BibleReference"/>.
        /// </summary>
        public override GuideKeyKind Kind
        {
            get { return GuideKeyKind.BibleReference; }
        }

        /// <summary>
        /// Gets the data type name of the Bible reference this key
        /// represents.
        /// </summary>
        public override string DataType
        {
            // Taken from the reference, so keys holding different Bible reference data types
            // report different names.
            get { return m_reference.DataType.Name; }
        }

        /// <summary>
        /// Gets the first in a range of keys (sorted by
        /// <see cref="GuideKeyCollection"/>) that will give anything in the
        /// key range that this key covers.
        /// </summary>
        public override byte[] StartSortKey
        {
            // The start and past-end sort keys both come from the one reference, and together they
            // bound the collection entries this key covers.
            get { return m_reference.GetStartSortKey(); }
        }

        /// <summary>
        /// Gets the second in a range of keys (sorted by
        /// <see cref="GuideKeyCollection"/>) that marks the end of the range
        /// of keys (including this one) that will address the same passage.
        /// </summary>
        public override byte[] PastEndSortKey
        {
            get { return m_reference.GetPastEndSortKey(); }
        }

        /// <summary>
        /// Implements the reference renormalization algorithm for Bible
        /// references, as described in the documentation on that function in
        /// the base class, <see cref="GuideKey.NormalizedKey"/>.
        /// </summary>
        public override GuideKey NormalizedKey()
        {
            // Only the reference is kept. The Pericope title and source ID are dropped, so keys
            // that differ only in those normalize to equal keys.
            return Create(m_reference);
        }

        /// <summary>
        /// Implements rendering for Bible reference keys.
        /// </summary>
        public override string Render()
        {
            return m_reference.RenderCurrentCulture();
        }

        /// <summary>
        /// Determines whether this Bible reference key is equal to another,
        /// allowing conversion in the Bible reference itself such that the
        /// Bible references match without regard to specific display styles.
        /// </summary>
        /// <remarks>This also performs normalization of both keys before
        /// comparing.</remarks>
        public bool EqualWithNormalizedConversion(BibleReferenceGuideKey other)
        {
            // Both sides are normalized first, so only the references decide the result. A null
            // other gives false.
            return ((BibleReferenceGuideKey) NormalizedKey()).EqualWithConversion(
                other.IfNotNull(x => (BibleReferenceGuideKey) x.NormalizedKey()));
        }

        /// <summary>
        /// Determines whether this Bible reference key is equal to another,
        /// allowing conversion in the Bible reference itself such that the
        /// Bible references match without regard to specific display styles.
        /// </summary>
        public bool EqualWithConversion(BibleReferenceGuideKey other)
        {
            // The reference is compared with conversion, but the title and source ID are compared
            // as plain strings: case-sensitive, with null matching only null.
            return (
                other != null &&
                DataTypeUtility.EqualWithConversion(m_reference, other.m_reference) &&
                m_strPericopeTitle == other.m_strPericopeTitle &&
                m_strSourceResourceId == other.m_strSourceResourceId
            );
        }

        /// <summary>
        /// Determines whether two Bible reference keys are equal.
        /// </summary>
        public bool Equals(BibleReferenceGuideKey other)
        {
            // Strict equality: the references must be equal without conversion, and the title and
            // source ID must match exactly.
            return (
                other != null &&
                m_reference.Equals(other.m_reference) &&
                m_strPericopeTitle == other.m_strPericopeTitle &&
                m_strSourceResourceId == other.m_strSourceResourceId
            );
        }

        /// <summary>
        /// Determines whether this Bible reference key is equal to any other
        /// object.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as BibleReferenceGuideKey);
        }

        /// <summary>
        /// Determines whether this Bible reference key is equal to any other
        /// guide key.
        /// </summary>
        public override bool Equals(GuideKey other)
        {
            return Equals(other as BibleReferenceGuideKey);
        }

        /// <summary>
        /// Computes a hash code for this Bible reference key.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes the same three fields that Equals compares, so equal keys hash alike. The
            // order differs from Equals, but that doesn't break consistency.
            return HashCodeUtility.CombineHashCodes(
                 m_reference.GetHashCode<BibleReference>(),
                 m_strSourceResourceId.GetHashCode<string>(),
                 m_strPericopeTitle.GetHashCode<string>()
            );
        }

        /// <summary>
        /// Provides the <see cref="GuideKeyCollectionSerializer"/> with the
        /// function it needs to load a Bible reference guide key from a
        /// saved bookmark (guide file.)
        /// </summary>
        public static BibleReferenceGuideKey LoadFromDictionary(
            ParametersDictionary dictKey)
        {
            if (dictKey == null)
                throw new ArgumentNullException("dictKey");

            // Several cases leave this null: a missing "ref" entry, a string that fails to parse,
            // or a reference that isn't a BibleReference. In each case the key loads as null
            // instead of throwing.
            BibleReference reference = null;
            string strReference = null;
            try
            {
                if (dictKey.TryGetValue("ref", out strReference))
                    reference = DataTypeManager.Instance.LoadReference(strReference) as BibleReference;
            }
            catch (FormatException)
            {
                // Logged at Info level only. The caller just receives null.
                Log.Info("{0} was not a valid bible reference.", strReference);
            }

            if (reference == null)
                return null;

            // Optional entries. OnSave writes them only when they are set, so their absence is
            // normal.
            string strPericope;
            dictKey.TryGetValue("pericopeTitle", out strPericope);

            string strSource;
            dictKey.TryGetValue("sourceResourceId", out strSource);

            return new BibleReferenceGuideKey(reference, strPericope, strSource);
        }

        /// <summary>
        /// Provides the the logic necessary to save an object of type
        /// <see cref="BibleReferenceGuideKey"/> to a saved bookmark
        /// (guide file.)
        /// </summary>
        protected override void OnSave(ParametersDictionaryBuilder dictionary)
        {
            // These entry names must match the ones LoadFromDictionary reads. The optional entries
            // are omitted when null.
            dictionary.Add("ref", m_reference.SaveToString());

            if (m_strPericopeTitle != null)
                dictionary.Add("pericopeTitle", m_strPericopeTitle);

            if (m_strSourceResourceId != null)
                dictionary.Add("sourceResourceId", m_strSourceResourceId);
        }

        /// <summary>
        /// No validation happens here. Every caller checks the reference, while the title and
        /// source ID may be null.
        /// </summary>
        private BibleReferenceGuideKey(BibleReference reference,
            string strPericopeTitle, string strSourceResourceId)
        {
            m_reference = reference;
            m_strPericopeTitle = strPericopeTitle;
            m_strSourceResourceId = strSourceResourceId;
        }
    }
}
