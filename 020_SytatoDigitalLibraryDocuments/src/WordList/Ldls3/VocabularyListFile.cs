using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.WordList.Ldls3
{
    // Root tag = zenmevio-vocabulary-list
    internal class VocabularyListFile : WordListFileBase
    {
        /// <summary>
        /// Fixed namespace for name-based GUIDs, so the same file name always yields the same list
        /// Id.
        /// </summary>
        private readonly Guid m_vocabularyListNamespaceId = new Guid("8d241be2-cb0d-4046-9994-327e567dfec1");

        public VocabularyListFile(string path)
            : base(path, "zenmevio-vocabulary-list")
        {
        }

        public override IEnumerable<WordListEntry> Deserialize()
        {
            var entries = new List<WordListEntry>();
            // A file without a root element yields an empty list instead of throwing.
            if (Root != null)
            {
                // The WordList models section nesting as nested sections, whereas the ZENMEVIO vocabulary list has a
                // non-nested model.  Thus, we model the nesting by concatenating section and subsection titles to
                // produced a flattened section title.
                foreach (var section in Root.Elements("section"))
                {
                    entries.AddRange(GetEntriesForSection(section, null));
                }
            }

            return entries;
        }

        /// <summary>
        /// The Id depends only on the file name, so two files with the same name in different
        /// folders share an Id.
        /// </summary>
        public override Guid Id => GuidUtility.Create(m_vocabularyListNamespaceId, FileInfo.Name);

        private static IEnumerable<WordListEntry> GetEntriesForSection(XElement section, string parentTitle)
        {
            // The WordList models section nesting as nested sections, whereas the ZENMEVIO vocabulary list has a
            // non-nested model.  Thus, we model the nesting by concatenating section and subsection titles to
            // produced a flattened section title.
            var childTitle = GetValue(section, "title");
            // Top-level sections keep their own title. Nested ones are formatted with the parent's
            // already combined title, so a third level carries all three titles.
            var sectionTitle = parentTitle == null ? childTitle : Culture.Current.Format(OurResources.WordListChildSection, parentTitle, childTitle);

            // The query is lazy and runs when the caller's AddRange enumerates it. Each run
            // creates new entry GUIDs.
            var childSectionEntries = section.Elements("section").SelectMany(s => GetEntriesForSection(s, sectionTitle));
            var entries = section.Elements("entry").Select(
                e =>
                    new WordListEntry(Guid.NewGuid())
                    {
                        LemmaText = GetValue(e, "word"),
                        CardFront = GetValue(e, "display"),
                        Count = GetCount(e),
                        Gloss = GetValues(e, "gloss"),
                        Section = sectionTitle,
                    });

            // The sections sort above their children.
            return childSectionEntries.Concat(entries);
        }

        /// <summary>
        /// A missing freq element, or one with no "n" attribute, counts as 1. A non-integer "n"
        /// makes the int cast throw.
        /// </summary>
        private static int GetCount(XElement xElement)
        {
            var frequency = xElement.Element("freq");
            if (frequency != null)
            {
                return ((int?) frequency.Attribute("n")).GetValueOrDefault(1);
            }

            // We want a default frequency of 1 regardless of whether the freq element is present
            return 1;
        }
    }
}
