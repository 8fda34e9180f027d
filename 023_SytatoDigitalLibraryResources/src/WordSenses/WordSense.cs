/*
 * Holds word-sense data: a sense with its rank, part of speech, label, definition, optional
 * LouwNidaReference and lemma groups. Each lemma group carries its lemma references, language,
 * optional Bible examples and the links it turns into rich text. The remaining types are per-stem
 * occurrence lists for a lemma, flat match results, and single occurrences tied to a Bible
 * reference and word numbers. Constructors are internal and only they assign the private setters,
 * so instances are built inside the assembly. WordSenseLemmaOccurrence is the one type that grows
 * afterwards, through AddStemOccurrences, which keeps its list sorted by occurrence count.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.DataTypes.Specific;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.DataTypes.Bible;

namespace Sytato.DigitalLibrary.Resources.WordSenses
{
    [ObjectiveCVisible]
    public sealed class WordSense
    {
        /// <summary>
        /// Arguments are stored as given, without validation, so the NotNull annotations below rely
        /// on callers passing non-null values.
        /// </summary>
        internal WordSense(
            WordSenseReference id,
            double rank,
            WordSensePartOfSpeechKind partOfSpeech,
            string label,
            string definition,
            ReadOnlyCollection<WordSenseLemma> lemmas,
            DataTypeReference louwNidaReference)
        {
            Id = id;
            Rank = rank;
            PartOfSpeech = partOfSpeech;
            Label = label;
            Definition = definition;
            Lemmas = lemmas;
            LouwNidaReference = louwNidaReference;
        }

        #region Public Properties

        [NotNull]
        public WordSenseReference Id { get; private set; }

        public double Rank { get; private set; }

        public WordSensePartOfSpeechKind PartOfSpeech { get; private set; }

        public string Label { get; private set; }

        public string Definition { get; private set; }

        [CanBeNull]
        public DataTypeReference LouwNidaReference { get; private set; }

        [NotNull]
        public ReadOnlyCollection<WordSenseLemma> Lemmas { get; private set; }

        #endregion
    }

    [ObjectiveCVisible]
    public sealed class WordSenseLemma
    {
        /// <summary>
        /// Lemmas and LemmaLinks arrive as separate collections. LemmaLinks drives
        /// GetLemmaRichText, while Lemmas is only exposed as given.
        /// </summary>
        internal WordSenseLemma(
            ReadOnlyCollection<LemmaReference> lemmas,
            string language,
            ReadOnlyCollection<WordSenseLemmaLink> lemmaLinks,
            ReadOnlyCollection<BibleReference> examples)
        {
            Lemmas = lemmas;
            LemmaLinks = lemmaLinks;
            Language = language;
            Examples = examples;
        }

        #region Public Properties

        [NotNull]
        public ReadOnlyCollection<LemmaReference> Lemmas { get; private set; }

        [NotNull]
        public string Language { get; private set; }

        [CanBeNull]
        public ReadOnlyCollection<BibleReference> Examples { get; private set; }

        #endregion
        #region Public Methods

        /// <summary>
        /// Builds one reference element per link, each wrapping a text run, and puts the previous
        /// link's suffix between consecutive links, so the last link's suffix is never emitted. For
        /// link A with suffix ", " and link B with suffix ";", the output is reference A, ", ",
        /// then reference B. An empty LemmaLinks gives an empty collection.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<RichTextElement> GetLemmaRichText()
        {
            List<RichTextElement> rgElements = new List<RichTextElement>();
            WordSenseLemmaLink prevLink = null;
            foreach (WordSenseLemmaLink lemmaLink in LemmaLinks)
            {
                if (prevLink != null)
                {
                    rgElements.Add(new RichTextRun { Text = prevLink.Suffix});
                }

                // The run is added while the scope that AddScopedElement returns for the reference
                // element is open, and disposing the scope ends it.
                using (RichTextUtility.AddScopedElement(rgElements, new RichTextReference { Reference = lemmaLink.Reference }))
                {
                    // A null label falls back to the reference rendered as its underlying string
                    // in the current culture.
                    rgElements.Add(new RichTextRun { Text = lemmaLink.Label ??
                        lemmaLink.Reference.RenderCurrentCulture(DataTypeRenderStyle.UnderlyingString) });
                }

                prevLink = lemmaLink;
            }

            return rgElements.ToReadOnlyCollection();
        }

        #endregion
        #region Private Properties

        /// <summary>
        /// Internal because WordSenseLemmaLink is internal; outside callers reach the links only
        /// through GetLemmaRichText.
        /// </summary>
        internal ReadOnlyCollection<WordSenseLemmaLink> LemmaLinks { get; private set; }

        #endregion
    }

    internal sealed class WordSenseLemmaLink
    {
        internal WordSenseLemmaLink(LemmaReference reference, string label, string suffix)
        {
            Reference = reference;
            Label = label;
            Suffix = suffix;
        }

        #region Public Properties

        public LemmaReference Reference { get; private set; }

        public string Label { get; private set; }

        public string Suffix { get; private set; }

        #endregion
    }

    public sealed class WordSenseLemmaOccurrence
    {
        private readonly WordSenseLemma m_lemma;
        /// <summary>
        /// Stems with their occurrences, kept in descending order of occurrence count by
        /// AddStemOccurrences. A stem added twice gets two separate entries.
        /// </summary>
        private readonly List<KeyValuePair<string, ReadOnlyCollection<WordSenseOccurrence>>> m_stemOccurrences;

        internal WordSenseLemmaOccurrence(WordSenseLemma lemma, string stem, ReadOnlyCollection<WordSenseOccurrence> occurrences)
        {
            m_lemma = lemma;
            m_stemOccurrences = new List<KeyValuePair<string, ReadOnlyCollection<WordSenseOccurrence>>>
                { new KeyValuePair<string, ReadOnlyCollection<WordSenseOccurrence>>(stem, occurrences) };
        }

        #region Public Properties

        [NotNull]
        public WordSenseLemma Lemma
        { get { return m_lemma; } }

        /// <summary>
        /// Sorts again on every read and returns a new collection. OrderByDescending is stable, so
        /// entries with equal counts keep their stored order.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<KeyValuePair<string, ReadOnlyCollection<WordSenseOccurrence>>> StemOccurrences
        {
            // Order them by descending number of occurrences
            get { return m_stemOccurrences.OrderByDescending(x => x.Value.Count).ToReadOnlyCollection(); }
        }

        #endregion

        /// <summary>
        /// Inserts before the first entry with fewer occurrences, so a tie goes after existing
        /// entries with the same count. With counts 10, 5, 5, 2 and a new count of 5, FindIndex
        /// returns 3 and the list becomes 10, 5, 5, new 5, 2. When no entry has fewer, the item is
        /// appended.
        /// </summary>
        internal void AddStemOccurrences(string stem, ReadOnlyCollection<WordSenseOccurrence> occurences)
        {
            KeyValuePair<string, ReadOnlyCollection<WordSenseOccurrence>> itemToInsert =
                new KeyValuePair<string, ReadOnlyCollection<WordSenseOccurrence>>(stem, occurences);

            // insert the data in descending order of the number of occurrences
            int insertAt = m_stemOccurrences.FindIndex(x => (x.Value.Count < occurences.Count));
            if (insertAt >= 0)
                m_stemOccurrences.Insert(insertAt, itemToInsert);
            else
                m_stemOccurrences.Add(itemToInsert);
        }
    }

    /// <summary>
    /// Flat result that pairs a sense with a single LemmaReference instead of the lemma groups that
    /// WordSense carries.
    /// </summary>
    public sealed class WordSenseMatchResult
    {
        internal WordSenseMatchResult(
            WordSenseReference id,
            double rank,
            string label,
            string definition,
            LemmaReference lemma)
        {
            Id = id;
            Rank = rank;
            Label = label;
            Definition = definition;
            Lemma = lemma;
        }

        #region Public Properties

        public WordSenseReference Id { get; private set; }

        public double Rank { get; private set; }

        public string Label { get; private set; }

        public string Definition { get; private set; }

        public LemmaReference Lemma { get; private set; }

        #endregion
    }

    public sealed class WordSenseOccurrence
    {
        internal WordSenseOccurrence(WordSenseReference senseId, BibleReference reference, ReadOnlyCollection<WordNumberReference> wordNumbers)
        {
            SenseId = senseId;
            Reference = reference;
            WordNumbers = wordNumbers;
        }

        #region Public Properties

        [NotNull]
        public WordSenseReference SenseId { get; private set; }

        [NotNull]
        public BibleReference Reference { get; private set; }

        [NotNull]
        public ReadOnlyCollection<WordNumberReference> WordNumbers { get; private set; }

        #endregion
    }
}
