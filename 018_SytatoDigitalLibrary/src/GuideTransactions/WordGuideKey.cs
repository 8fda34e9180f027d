namespace Sytato.DigitalLibrary.GuideTransactions
{
    using System;
    using System.Collections.ObjectModel;

    using Sytato.DataTypes;
    using Sytato.DataTypes.Specific;
    using Sytato.Globalization;
    using Sytato.Utility;

    /// <summary>
    /// Represents a key that refers to either a lemma or the actual word that
    /// occurs in a glossing version.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class WordGuideKey : GuideKey, IEquatable<WordGuideKey>
    {
        /// <summary>
        /// A key holds either a word or a lemma. The word constructor leaves the lemma, glosses and
        /// word number null. The lemma constructor leaves the word null and takes the language from
        /// the lemma.
        /// </summary>
        private readonly string m_strWord;
        private readonly LemmaReference m_lemma;
        private readonly ReadOnlyCollection<string> m_collGlosses;
        private readonly LanguageName m_language;
        private readonly string m_strSourceResourceId;
        private readonly DataTypeReference m_wordNumber;

        /// <summary>
        /// Creates a new guide key referencing the given word, in the given
        /// language.
        /// </summary>
        public static WordGuideKey Create(string strWord, LanguageName language)
        {
            if (strWord == null)
                throw new ArgumentNullException("strWord");

            return new WordGuideKey(strWord, language, null);
        }

        /// <summary>
        /// Creates a new guide key referencing the given word, in the given
        /// language, and retaining the name of the source reference.
        /// </summary>
        public static WordGuideKey Create(string strWord, LanguageName language, string strSourceResourceId)
        {
            if (strWord == null)
                throw new ArgumentNullException("strWord");
            // Only this overload requires a source. The private constructor accepts null, as
            // Create(strWord, language) shows.
            if (strSourceResourceId == null)
                throw new ArgumentNullException("strSourceResourceId");

            return new WordGuideKey(strWord, language, strSourceResourceId);
        }

        /// <summary>
        /// Creates a new guide key referencing the specified lemma.
        /// </summary>
        public static WordGuideKey Create(LemmaReference lemma)
        {
            if (lemma == null)
                throw new ArgumentNullException("lemma");

            return new WordGuideKey(lemma, null, null, null);
        }

        /// <summary>
        /// Creates a new guide key referencing the specified lemma, and
        /// retaining information about the word number that was selected.
        /// </summary>
        public static WordGuideKey Create(LemmaReference lemma, DataTypeReference dtrWordNumber)
        {
            if (lemma == null)
                throw new ArgumentNullException("lemma");

            return new WordGuideKey(lemma, null, null, dtrWordNumber);
        }

        /// <summary>
        /// Creates a new guide key referencing the specified lemma, and
        /// retaining information about a limited list of glosses to use for
        /// updates rather than the full list.
        /// </summary>
        public static WordGuideKey Create(LemmaReference lemma, ReadOnlyCollection<string> collGlosses)
        {
            if (lemma == null)
                throw new ArgumentNullException("lemma");
            if (collGlosses == null)
                throw new ArgumentNullException("collGlosses");

            return new WordGuideKey(lemma, collGlosses, null, null);
        }

        /// <summary>
        /// Creates a new guide key referencing the specified lemma, and
        /// retaining information about the source reference of the lemma.
        /// </summary>
        /// <param name="strSourceResourceId">Should not be null.</param>
        public static WordGuideKey Create(LemmaReference lemma, string strSourceResourceId, DataTypeReference refWordNumber)
        {
            if (lemma == null)
                throw new ArgumentNullException("lemma");

            return new WordGuideKey(lemma, null, strSourceResourceId, refWordNumber);
        }

        /// <summary>
        /// Creates a new guide key referencing the specified lemma, and
        /// retaining information about the source reference of the lemma.
        /// 
        /// Also retains information about a limited list of glosses to use for
        /// updates rather than the full list.
        /// </summary>
        /// <param name="strSourceResourceId">Should not be null.</param>
        public static WordGuideKey Create(LemmaReference lemma, ReadOnlyCollection<string> collGlosses, string strSourceResourceId, StringReference refWordNumber)
        {
            if (lemma == null)
                throw new ArgumentNullException("lemma");
            if (collGlosses == null)
                throw new ArgumentNullException("collGlosses");

            return new WordGuideKey(lemma, collGlosses, strSourceResourceId, refWordNumber);
        }

        /// <summary>
        /// Gets the word that this key includes.
        /// </summary>
        public string Word
        {
            get { return m_strWord; }
        }

        /// <summary>
        /// Gets the lemma that this key includes.
        /// </summary>
        public LemmaReference Lemma
        {
            get { return m_lemma; }
        }

        /// <summary>
        /// Gets the glosses that this lemma should include. If <c>null</c>,
        /// the lemma is assumed to update all glosses in a glossing version.
        /// If non-null, however, only the listed glosses should update.
        /// </summary>
        public ReadOnlyCollection<string> Glosses
        {
            get { return m_collGlosses; }
        }

        /// <summary>
        /// Gets the word number reference that this key includes.
        /// </summary>
        public DataTypeReference WordNumber
        {
            get { return m_wordNumber; }
        }

        /// <summary>
        /// Gets the language that this key includes.
        /// </summary>
        public LanguageName Language
        {
            get { return m_language; }
        }

        /// <summary>
        /// Gets the resource ID of the source reference of the word or
        /// lemma.
        /// </summary>
        public string SourceResourceId
        {
            get { return m_strSourceResourceId; }
        }

        /// <summary>
        /// Gets the kind of this key: always <see cref="GuideKeyKind.Word"/>.
        /// </summary>
        public override GuideKeyKind Kind
        {
            get { return GuideKeyKind.Word; }
        }

        /// <summary>
        /// Word and Lemma keys don't produce data type names. This always
        /// returns null.
        /// </summary>
        public override string DataType
        {
            get { return null; }
        }

        /// <summary>
        /// Word and Lemma keys don't produce sortable bucket ranges. This
        /// always returns null.
        /// </summary>
        public override byte[] StartSortKey
        {
            get { return null; }
        }

        /// <summary>
        /// Word and Lemma keys don't produce sortable bucket ranges. This
        /// always returns null.
        /// </summary>
        public override byte[] PastEndSortKey
        {
            get { return null; }
        }

        /// <summary>
        /// Implements the key renormalization algorithm for word and lemma
        /// keys, as described in the documentation on that function in
        /// the base class, <see cref="GuideKey.NormalizedKey"/>.
        /// </summary>
        public override GuideKey NormalizedKey()
        {
            // Normalizing keeps only what Equals compares. Word keys drop the source. Lemma keys
            // drop the glosses, source and word number. The word passes through the constructor's
            // folding again.
            if (Word != null)
            {
                return Create(Word, Language);
            }
            else
            {
                return Create(Lemma);
            }
        }

        /// <summary>
        /// Implements rendering for word/lemma keys. This returns the word, if
        /// any, or the lemma's text otherwise.
        /// </summary>
        public override string Render()
        {
            // The word takes precedence. The lemma's text is used only when the word is null,
            // which is always the case for keys built by the lemma constructor.
            return m_strWord ?? m_lemma.Text;
        }

        /// <summary>
        /// Renders the list of glosses that this selects on top of a lemma, if
        /// any. Returns concatenated glosses separated by "; ".
        /// </summary>
        public string RenderGlosses()
        {
            if (m_collGlosses == null)
                return null;

            // Example: glosses "light" and "lamp" render as "light; lamp". A null collection means
            // no gloss restriction, so null is returned rather than an empty string.
            return StringUtility.Join(m_collGlosses, "; ");
        }

        /// <summary>
        /// Determines whether this word/lemma key is equal to any other
        /// object.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as WordGuideKey);
        }

        /// <summary>
        /// Determines whether this word/lemma key is equal to any other
        /// guide key.
        /// </summary>
        public override bool Equals(GuideKey other)
        {
            return Equals(other as WordGuideKey);
        }

        /// <summary>
        /// Determines whether two Word/Lemma keys are equal.
        /// </summary>
        public bool Equals(WordGuideKey other)
        {
            // Only the word and the lemma take part. Language, glosses, source and word number are
            // ignored, so keys that differ only in those are equal. Words are compared in the
            // folded form stored by the constructor.
            return (
                other != null &&
                m_strWord == other.m_strWord &&
                m_lemma == other.m_lemma
            );
        }

        /// <summary>
        /// Computes a hash code for this Word/Lemma key.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes the same two fields that Equals compares, so equal keys hash alike.
            return HashCodeUtility.CombineHashCodes(
                 m_strWord.GetHashCode<string>(),
                 m_lemma.GetHashCode<LemmaReference>()
            );
        }

        /// <summary>
        /// Provides the <see cref="GuideKeyCollectionSerializer"/> with the
        /// function it needs to load a Word/Lemma guide key from a
        /// saved bookmark (guide file.)
        /// </summary>
        public static WordGuideKey LoadFromDictionary(ParametersDictionary dictKey)
        {
            if (dictKey == null)
                throw new ArgumentNullException("dictKey");

            // This entry is named "source", unlike the "sourceResourceId" entry of the Bible key.
            // It must match the name OnSave writes here.
            string strSource;
            if (!dictKey.TryGetValue("source", out strSource))
                strSource = null;

            string strWord;
            string strLanguage;
            // The word form needs both "word" and "language". A word without a language falls
            // through to the lemma entry.
            if (dictKey.TryGetValue("word", out strWord) &&
                dictKey.TryGetValue("language", out strLanguage))
            {
                return new WordGuideKey(strWord, new LanguageName(strLanguage), strSource);
            }

            string strLemma;
            if (dictKey.TryGetValue("lemma", out strLemma))
            {
                // A FormatException from either the word-number string or the lemma string
                // discards the whole key, and null is returned.
                try
                {
                    string strWordNumber;
                    DataTypeReference refWordNumber = null;
                    if (dictKey.TryGetValue("word-number", out strWordNumber))
                    {
                        refWordNumber = DataTypeManager.Instance.LoadReference(strWordNumber);
                    }

                    string strGlosses;
                    ReadOnlyCollection<string> collGlosses = null;
                    if (dictKey.TryGetValue("glosses", out strGlosses))
                    {
                        collGlosses = new ReadOnlyCollection<string>(
                            strGlosses.Length == 0 ? new string[0] : strGlosses.Split(new[] { "; " }, StringSplitOptions.None));
                    }

                    return new WordGuideKey(
                        (LemmaReference) DataTypeManager.Instance.LoadReference(strLemma), collGlosses, strSource, refWordNumber
                    );
                }
                catch (FormatException)
                {
                }
            }

            // Reached when neither form is present or when parsing failed.
            return null;
        }

        /// <summary>
        /// Provides the the logic necessary to save an object of type
        /// <see cref="WordGuideKey"/> to a saved bookmark
        /// (guide file.)
        /// </summary>
        protected override void OnSave(ParametersDictionaryBuilder dictionary)
        {
            // Lemma is checked first. Only word keys reach the else branch, which writes both
            // entries that LoadFromDictionary needs for the word form.
            if (Lemma != null)
            {
                dictionary.Add("lemma", m_lemma.SaveToString());

                if (m_collGlosses != null)
                    dictionary.Add("glosses", RenderGlosses());

                if (m_wordNumber != null)
                    dictionary.Add("word-number", m_wordNumber.SaveToString());
            }
            else
            {
                dictionary.Add("word", m_strWord);
                // Read back with new LanguageName(string), so the round trip depends on ToString
                // producing a string that constructor accepts.
                dictionary.Add("language", m_language.ToString());
            }

            if (m_strSourceResourceId != null)
                dictionary.Add("source", m_strSourceResourceId);
        }

        private WordGuideKey(string strWord, LanguageName language, string strSourceResourceId)
        {
            // The word is stored folded, so Word returns the folded text and Equals and
            // GetHashCode compare folded forms. Neutral uses StringUtility.FoldCase; other
            // languages use their own StringFolder.
            if (language == LanguageName.Neutral)
            {
                m_strWord = StringUtility.FoldCase(strWord);
            }
            else
            {
                m_strWord = new LanguageInfo(language).StringFolder.Fold(strWord);
            }
            m_strSourceResourceId = strSourceResourceId;
            m_language = language;
        }

        private WordGuideKey(LemmaReference lemma, ReadOnlyCollection<string> collGlosses, string strSourceResourceId, DataTypeReference refWordNumber)
        {
            m_lemma = lemma;
            m_collGlosses = collGlosses;
            m_strSourceResourceId = strSourceResourceId;
            // Lemma keys always carry the lemma's language, even though Create(lemma) takes no
            // language argument.
            m_language = lemma.Language;
            m_wordNumber = refWordNumber;
        }
    }
}
