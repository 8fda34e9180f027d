/*
 * Holds the references of one part of a unit's content and the part's tag. The primary lemma,
 * morph and override properties each return the first reference of their kind. Lines are built
 * from the references by RichTextContentUtility on first use and cached.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.RichText;
using Sytato.DataTypes.Specific;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Resources.RichText
{
    /// <summary>
    /// Represents a part of the RichTextContent for a reference.
    /// </summary>
    public sealed class RichTextContentUnitPart
    {

        private readonly ReadOnlyCollection<RichTextContentUnitReference> m_listReferences;
        private readonly string m_strTag;
        private ReadOnlyCollection<RichTextContentLine> m_listLines;

        public ReadOnlyCollection<RichTextContentUnitReference> References { get { return m_listReferences; } }
        public string Tag { get { return m_strTag; } }
        public LemmaReference PrimaryLemma { get { return m_listReferences.Select(x => x.Reference).OfType<LemmaReference>().FirstOrDefault(); } }
        public MorphReference PrimaryMorph { get { return m_listReferences.Select(x => x.Reference).OfType<MorphReference>().FirstOrDefault(); } }
        /// <summary>
        /// Picks the first reference whose data type is word number; null entries are skipped.
        /// </summary>
        public DataTypeReference OverrideReference { get { return m_listReferences.Select(x => x.Reference).Where(x => x != null && x.DataType == CommonDataTypes.WordNumber).FirstOrDefault(); } }
        public ReadOnlyCollection<RichTextElement> PrimaryGloss
        {
            get
            {
                // Uses the first reference that has non-empty text and a gloss field, and returns
                // it as a one-run collection carrying that text and language. Returns null when no
                // reference qualifies.
                RichTextContentUnitReference unitRef = m_listReferences.Where(x => !x.Text.IsNullOrEmpty() && x.Fields != null && x.Fields.Contains("gloss")).FirstOrDefault();
                if (unitRef != null)
                    return ListUtility.CreateReadOnlyCollection((RichTextElement)new RichTextRun { Text = unitRef.Text, Language = unitRef.Language });
                return null;
            }
        }
        /// <summary>
        /// Computed on first read and reused after that.
        /// </summary>
        public ReadOnlyCollection<RichTextContentLine> Lines { get { return m_listLines ?? (m_listLines = RichTextContentUtility.GetContentLines(this.References)); } }

        internal RichTextContentUnitPart(ReadOnlyCollection<RichTextContentUnitReference> listReferences, string strTag)
        {
            m_listReferences = listReferences;
            m_strTag = strTag;
        }

        /// <summary>
        /// If either part is null the other is returned unchanged. Otherwise the second part's
        /// references follow the first's and the first part's tag is kept. Example: [A] tagged t1
        /// plus [B, C] tagged t2 gives [A, B, C] tagged t1.
        /// </summary>
        public static RichTextContentUnitPart CombineParts(RichTextContentUnitPart part1, RichTextContentUnitPart part2)
        {
            if (part1 == null)
                return part2;
            if (part2 == null)
                return part1;
            return new RichTextContentUnitPart(part1.References.Concat(part2.References).ToList().AsReadOnly(), part1.Tag);
        }
    }
}
