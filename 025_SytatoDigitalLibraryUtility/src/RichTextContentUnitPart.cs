using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility
{
    /// <summary>
    /// A group of content unit references sharing one tag, with convenience views over them; the
    /// reference list is fixed at construction.
    /// </summary>
    public sealed class RichTextContentUnitPart
    {
        #region Private Fields

        private readonly ReadOnlyCollection<RichTextContentUnitReference> m_listReferences;
        private readonly string m_strTag;

        // Lazily computed
        private ReadOnlyCollection<RichTextContentLine> m_listLines;
        
        #endregion

        #region Public Properties

        public ReadOnlyCollection<RichTextContentUnitReference> References
        {
            get { return m_listReferences; }
        }

        public string Tag
        {
            get { return m_strTag; }
        }

        /// <summary>
        /// Gets the first <see cref="LemmaReference"/> of this unit, if any.
        /// </summary>
        /// <remarks>
        /// Note: that this is not the Hebrew or Greek lemma of the content unit, but it
        /// is the first lemma in any language. May be NULL.
        /// </remarks>
        public LemmaReference PrimaryLemma
        {
            get
            {
                return m_listReferences
                    .Select(x => x.Reference)
                    .OfType<LemmaReference>()
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the first <see cref="MorphReference"/> of this unit, if any.
        /// </summary>
        public MorphReference PrimaryMorph
        {
            get
            {
                return m_listReferences
                    .Select(x => x.Reference)
                    .OfType<MorphReference>()
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the first word number reference of this unit, if any.
        /// </summary>
        public DataTypeReference OverrideReference
        {
            get
            {
                // Unlike PrimaryLemma, this skips null references explicitly because it reads
                // DataType on each one.
                return m_listReferences
                    .Select(x => x.Reference)
                    .Where(x => x != null && x.DataType == CommonDataTypes.WordNumber)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets any glosses present
        /// </summary>
        public ReadOnlyCollection<RichTextElement> PrimaryGloss
        {
            get
            {
                // Only a reference with non-empty text and a "gloss" field counts; the first such
                // match wins and any later glosses are ignored.
                RichTextContentUnitReference primaryGloss = m_listReferences.Where(x => !StringUtility.IsNullOrEmpty(x.Text) && x.Fields != null && x.Fields.Contains("gloss")).FirstOrDefault();
                if (primaryGloss != null)
                {
                    // The gloss is exposed as a single run in the reference's language, so callers
                    // get rich text rather than a bare string.
                    RichTextElement[] glossArr = new RichTextElement[]{
                        new RichTextRun { Text = primaryGloss.Text, Language = primaryGloss.Language }};

                    return ListUtility.CreateReadOnlyCollection(glossArr);
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the content scattered over lines, based on breaks.
        /// </summary>
        public ReadOnlyCollection<RichTextContentLine> Lines
        {
            // Computed on first access and cached; the reference list cannot change afterwards, so
            // the cache never goes stale.
            get { return m_listLines ?? (m_listLines = RichTextContentUtility.GetContentLines(References)); }
        }
        
        #endregion

        #region Construction

        internal RichTextContentUnitPart(ReadOnlyCollection<RichTextContentUnitReference> listReferences, string strTag)
        {
            m_listReferences = listReferences;
            m_strTag = strTag;
        }

        #endregion

        /// <summary>
        /// Returns null only when both parts are null; passing one null returns the other instance
        /// unchanged rather than a copy.
        /// </summary>
        public static RichTextContentUnitPart CombineParts(RichTextContentUnitPart part1, RichTextContentUnitPart part2)
        {
            // In case one isn't there, return the one that is
            if (part1 == null)
                return part2;
            if (part2 == null)
                return part1;

            // References of part1 come first, so the Primary properties prefer part1's entries;
            // part2's tag is discarded.
            return new RichTextContentUnitPart(part1.References.Concat(part2.References).ToList().AsReadOnly(), part1.Tag);
        }
    }
}
