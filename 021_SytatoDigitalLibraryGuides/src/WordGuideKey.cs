/*
 * Identifies a word for a guide in one of two forms: a plain word with its language, or a lemma
 * reference that may also carry glosses, a source resource id and a word number. The
 * three-argument private constructor builds the word form and folds the text. The four-argument
 * constructor builds the lemma form and takes the language from the lemma. The Create overloads
 * set m_word or m_lemma, never both. Equals compares only word, language and lemma, while
 * IsEquivalentTo also matches different lemmas through their representative word numbers. OnSave
 * writes different entries for each form, and LoadFromDictionary tells the forms apart by which
 * entries exist.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.LemmaList;
using Sytato.DigitalLibrary.Utility;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides
{
    [ObjectiveCVisible]
    public sealed class WordGuideKey : GuideKey, IEquatable<WordGuideKey>
    {
        #region Creation

        private readonly string m_word;
        private readonly LemmaReference m_lemma;
        /// <summary>
        /// Null when no glosses were given; an empty collection is kept distinct from null and is
        /// still saved as a "glosses" entry.
        /// </summary>
        private readonly ReadOnlyCollection<string> m_collGlosses;
        /// <summary>
        /// Set from the lemma's language in the lemma form, so Equals compares it in both forms.
        /// </summary>
        private readonly LanguageName m_language;
        /// <summary>
        /// Recorded and saved in either form but ignored by Equals, IsEquivalentTo and
        /// NormalizedKey.
        /// </summary>
        private readonly string m_sourceResourceId;
        private readonly DataTypeReference m_wordNumber;

        public static WordGuideKey Create(string word, LanguageName language)
        {
            if (word == null)
                throw new ArgumentNullException("word");
            // The constructor folds the word, so Word may not return the text passed in here.
            return new WordGuideKey(word, language, null);
        }

        public static WordGuideKey Create(string word, LanguageName language, string sourceResourceId)
        {
            if (word == null)
                throw new ArgumentNullException("word");
            if (sourceResourceId == null)
                throw new ArgumentNullException("sourceResourceId");
            return new WordGuideKey(word, language, sourceResourceId);
        }

        public static WordGuideKey Create(LemmaReference lemma)
        {
            if (lemma == null)
                throw new ArgumentNullException("lemma");
            // Every lemma overload rejects a null lemma, because the constructor reads
            // lemma.Language.
            return new WordGuideKey(lemma, null, null, null);
        }

        public static WordGuideKey Create(LemmaReference lemma, DataTypeReference dtrWordNumber)
        {
            if (lemma == null)
                throw new ArgumentNullException("lemma");
            return new WordGuideKey(lemma, null, null, dtrWordNumber);
        }

        public static WordGuideKey Create(LemmaReference lemma, ReadOnlyCollection<string> collGlosses)
        {
            if (lemma == null)
                throw new ArgumentNullException("lemma");
            if (collGlosses == null)
                throw new ArgumentNullException("collGlosses");
            return new WordGuideKey(lemma, collGlosses, null, null);
        }

        public static WordGuideKey Create(LemmaReference lemma, string strSourceResourceId,
                                          DataTypeReference refWordNumber)
        {
            if (lemma == null)
                throw new ArgumentNullException("lemma");
            return new WordGuideKey(lemma, null, strSourceResourceId, refWordNumber);
        }

        public static WordGuideKey Create(LemmaReference lemma, ReadOnlyCollection<string> collGlosses, string sourceResourceId,
                                          StringReference refWordNumber)
        {
            if (lemma == null)
                throw new ArgumentNullException("lemma");
            if (collGlosses == null)
                throw new ArgumentNullException("collGlosses");
            return new WordGuideKey(lemma, collGlosses, sourceResourceId, refWordNumber);
        }
        #endregion

        #region Properties

        public string Word
        {
            get { return m_word; }
        }

        public LemmaReference Lemma
        {
            get { return m_lemma; }
        }

        public ReadOnlyCollection<string> Glosses
        {
            get { return m_collGlosses; }
        }

        public DataTypeReference WordNumber
        {
            get { return m_wordNumber; }
        }

        public LanguageName Language
        {
            get
            {
                // The lemma's own language wins over m_language, although the lemma constructor
                // already copies it there.
                return m_lemma != null ? m_lemma.Language : m_language;
            }
        }

        public string SourceResourceId
        {
            get { return m_sourceResourceId; }
        }

        public override GuideKeyKind Kind
        {
            get { return GuideKeyKind.Word; }
        }

        public override string DataType
        {
            // Word keys have no data type and no sort-key range, so all three of these properties
            // return null.
            get { return null; }
        }

        public override byte[] StartSortKey
        {
            get { return null; }
        }

        public override byte[] PastEndSortKey
        {
            get { return null; }
        }
        #endregion

        #region Operations
        #region Public

        public override GuideKey NormalizedKey()
        {
            // Drops the source resource id; Word is already folded, and Create folds it again with
            // the same language.
            if (Word != null)
                return Create(Word, Language);

            // Drops the glosses, source resource id and word number, leaving only the lemma.
            return Create(Lemma);
        }

        public override string Render(ResourceLists resourceLists)
        {
            // Returns the folded word, not the text originally supplied.
            if (m_word != null)
                return m_word;

            return DataTypeUtility.RenderCurrentCulture(m_lemma, DataTypeRenderStyle.WordAndGloss);
        }

        public string RenderGlosses()
        {
            if (m_collGlosses == null)
                return null;

            // For example, the glosses "light" and "lamp" give "light; lamp", and OnSave stores
            // this string for LoadFromDictionary to split.
            return StringUtility.Join(m_collGlosses, "; ");
        }

        #endregion

        #region Comparison

        public override bool Equals(object obj)
        {
            return Equals(obj as WordGuideKey);
        }

        public override bool Equals(GuideKey other)
        {
            return Equals(other as WordGuideKey);
        }

        public bool Equals(WordGuideKey other)
        {
            // Glosses, source resource id and word number are not compared, so keys that differ
            // only in those are equal; GetHashCode hashes the same three fields.
            return other != null
                && m_word == other.m_word
                && m_language == other.m_language
                && m_lemma == other.m_lemma;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(ObjectUtility.GetHashCode(m_word), ObjectUtility.GetHashCode(m_language), ObjectUtility.GetHashCode(m_lemma));
        }

        public override bool IsEquivalentTo(GuideKey other, ResourceLists resourceLists)
        {
            return IsEquivalentTo(other as WordGuideKey, resourceLists);
        }

        public bool IsEquivalentTo(WordGuideKey other, ResourceLists resourceLists)
        {
            if (other == null)
                return false;

            // Two strings are equivalent only if they're identical.
            if (Lemma == null && other.Lemma == null)
                return Word == other.Word;

            // Two lemma's are equivalent if they render to the same representative word number.
            if (Lemma != null && other.Lemma != null)
            {
                // Passes WorkState.None and uses the resource lists only when both keys are
                // lemmas. Example: two distinct lemma references with the same representative word
                // number are equivalent even though Equals returns false.
                DataTypeReference refWordNumberThis = LemmaUtility.GetRepresentativeWordNumberForLemma(Lemma, resourceLists, WorkState.None);
                DataTypeReference refWordNumberOther = LemmaUtility.GetRepresentativeWordNumberForLemma(other.Lemma, resourceLists, WorkState.None);
                if (refWordNumberThis == null || refWordNumberOther == null)
                    return Lemma == other.Lemma;  // fallback if no word number is available
                return refWordNumberThis == refWordNumberOther;
            }

            return false; // mixed lemma/string are obviously not equal
        }
        #endregion

        #region Keys

        #region Loading

        public static WordGuideKey LoadFromDictionary(ParametersDictionary dictKey)
        {
            if (dictKey == null)
                throw new ArgumentNullException("dictKey");

            string strSrId;
            // The source id is read before the form is chosen because both forms may carry it.
            if (!dictKey.TryGetValue("source", out strSrId))
                strSrId = null;

            string word, language;
            // Both the word and the language must be present for the word form; a lone word entry
            // falls through to the lemma check.
            if (dictKey.TryGetValue("word", out word) && dictKey.TryGetValue("language", out language))
            {
                // Goes through the folding constructor, so a saved word is folded again when
                // loaded.
                return new WordGuideKey(word, new LanguageName(language), strSrId);
            }

            string lemma;
            if (dictKey.TryGetValue("lemma", out lemma))
            {
                try
                {
                    string strWordNumber;
                    DataTypeReference refWordNumber = null;
                    if (dictKey.TryGetValue("word-number", out strWordNumber))
                    {
                        refWordNumber = DataTypeManager.Instance.LoadReference(strWordNumber);
                    }

                    // The glosses entry written by OnSave is read back, split at "; ".
                    string strGlosses;
                    ReadOnlyCollection<string> collGlosses = null;
                    if (dictKey.TryGetValue("glosses", out strGlosses))
                        collGlosses = new ReadOnlyCollection<string>(strGlosses.Length == 0 ? new string[0] : strGlosses.Split(new[] { "; " }, StringSplitOptions.None));

                    // A FormatException from loading the lemma or the word number is swallowed,
                    // and the method returns null, just as it does when neither a word nor a lemma
                    // entry is found.
                    return new WordGuideKey((LemmaReference) DataTypeManager.Instance.LoadReference(lemma), collGlosses, strSrId, refWordNumber);
                }
                catch (FormatException)
                {
                }
            }

            return null;
        }

        protected override void OnSave(ParametersDictionaryBuilder dictionary)
        {
            if (Lemma != null)
            {
                // Optional entries are written only when their values are set, matching the
                // optional reads in LoadFromDictionary.
                dictionary.Add("lemma", m_lemma.SaveToString());
                if (m_collGlosses != null)
                    dictionary.Add("glosses", RenderGlosses());
                if (m_wordNumber != null)
                    dictionary.Add("word-number", m_wordNumber.SaveToString());
            }
            else
            {
                dictionary.Add("word", m_word);
                dictionary.Add("language", m_language.ToString());
            }
            if (m_sourceResourceId != null)
                dictionary.Add("source", m_sourceResourceId);
        }

        private WordGuideKey(string value, LanguageName language, string sourceResourceId)
        {
            // Neutral-language words go through StringUtility.FoldCase and other words through the
            // language's StringFolder, so Equals and IsEquivalentTo compare folded text.
            m_word = language == LanguageName.Neutral ? StringUtility.FoldCase(value) : new LanguageInfo(language).StringFolder.Fold(value);
            m_sourceResourceId = sourceResourceId;
            m_language = language;
        }

        private WordGuideKey(LemmaReference lemma, ReadOnlyCollection<string> collGlosses, string sourceResourceId, DataTypeReference refWordNumber)
        {
            m_lemma = lemma;
            m_collGlosses = collGlosses;
            m_sourceResourceId = sourceResourceId;
            // Copying the lemma's language here lets Equals and GetHashCode use m_language for
            // both forms.
            m_language = lemma.Language;
            m_wordNumber = refWordNumber;
        }

        protected override DataTypeReference ReferenceCore
        {
            // The word form reports a null reference here, since m_lemma is set only in the lemma
            // form.
            get { return m_lemma; }
        }
        #endregion
        #endregion
        #endregion
    }
}
