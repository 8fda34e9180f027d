/*
 * Carries saved settings for a word-by-word verse view: the constructor sets the expanded flag and
 * the per-word settings keyed by string, while the remaining options are set afterwards through
 * their properties.
 */
using System.Collections.Generic;
using Sytato.DataTypes.Morph;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    public class WordByWordVerseModelSavedSettings
    {

        public WordByWordVerseModelSavedSettings(bool bIsExpanded, Dictionary<string, VerseWordSavedSettings> dictWordSettings)
        {
            IsExpanded = bIsExpanded;
            WordSettings = dictWordSettings;
        }

        public bool IsExpanded { get; set; }
        public Dictionary<string, VerseWordSavedSettings> WordSettings { get; set; }

        /// <summary>
        /// Not set by the constructor, so these stay false, zero and null until assigned.
        /// </summary>
        public bool ShowAllWords { get; set; }

        public bool ShowAllPartsOfSpeech { get; set; }

        public int LemmaOccurrenceCountThreshold { get; set; }

        public HashSet<MorphPartOfSpeech> SpecificPartsOfSpeech { get; set; }
    }
}
