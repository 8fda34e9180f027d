/*
 * Defines a string-valued data type whose instances come only from Create, which initializes the
 * base type and then attaches two indexes per supported language over the "lsto" title table. Both
 * indexes sit inside Lazy, so a language's titles are read and word-broken only when its index is
 * first used. One index is a word graph of every normalized title word; the other maps each
 * normalized word back to the titles and references containing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes.Utility;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
    public sealed class CydelixSystematicTheologyOntologyDataType : StringDataTypeBase
    {
        private Dictionary<LanguageName, Lazy<DirectedAcyclicWordGraph>> m_titleTermsDawgsByLanguage;
        private Dictionary<LanguageName, Lazy<Dictionary<string, List<Tuple<string, StringReference>>>>> m_titleTermsToReferencesByLanguage;

        public static DataType Create(DataTypeManager manager, string name)
        {
            CydelixSystematicTheologyOntologyDataType dataType = new CydelixSystematicTheologyOntologyDataType(name);
            dataType.Initialize();
            // A deferred query: each ToDictionary below enumerates it again, so Culture.Create
            // runs once per language per dictionary.
            var cultures = dataType.SupportedLanguages.Select(x => Culture.Create(x));

            dataType.m_titleTermsDawgsByLanguage = cultures.ToDictionary(culture => culture.LanguageName, culture => new Lazy<DirectedAcyclicWordGraph>(() =>
                DirectedAcyclicWordGraph.Create(dataType.GetTitleTables(culture)["lsto"].SelectMany(titlesEntry => titlesEntry.Titles.SelectMany(title =>
                {
                    IEnumerable<StringSegment> words = WordBreaker.GetWords(title.Text, culture);
                    return words?.Select(x => StringDataTypeUtility.NormalizeForSuggestion(x.ToString()));
                })))));
            dataType.m_titleTermsToReferencesByLanguage = cultures.ToDictionary(culture => culture.LanguageName, culture => new Lazy<Dictionary<string, List<Tuple<string, StringReference>>>>(() =>
            {
                // Pairs each entry's reference with (title text, normalized word) for every word
                // of its titles, then inverts that map below, so a title "A B" on entry x adds ("A
                // B", x) under the normalized forms of both A and B.
                var dict = dataType.GetTitleTables(culture)["lsto"].ToDictionary(titleTableEntry => dataType.CreateReference(titleTableEntry.Value),
                    titleTableEntry => titleTableEntry.Titles.SelectMany(title =>
                    {
                        IEnumerable<StringSegment> words = WordBreaker.GetWords(title.Text, culture);
                        return words?.Select(x => Tuple.Create(title.Text, StringDataTypeUtility.NormalizeForSuggestion(x.ToString())));
                    }));
                var dict2 = new Dictionary<string, List<Tuple<string, StringReference>>>();
                foreach (KeyValuePair<StringReference, IEnumerable<Tuple<string, string>>> pair1 in dict)
                {
                    foreach (Tuple<string, string> pair2 in pair1.Value)
                        dict2.GetOrAddValue(pair2.Item2, () => new List<Tuple<string, StringReference>>()).Add(Tuple.Create(pair2.Item1, pair1.Key));
                }
                return dict2;
            }));
            return dataType;
        }

        protected override bool UseParseForUri
        {
            get { return false; }
        }

        protected override bool UseSaveToStringForUri
        {
            get { return true; }
        }

        /// <summary>
        /// Wraps any string as it stands; this override refuses no value.
        /// </summary>
        protected override StringReference TryCreateReferenceCore(string value)
        {
            return new StringReference(this, value);
        }

        /// <summary>
        /// Private so instances exist only through Create, which sets both index fields.
        /// </summary>
        private CydelixSystematicTheologyOntologyDataType(string name) : base(name)
        {
        }
    }
}
