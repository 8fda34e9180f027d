/*
 * Holds one finished text search over a corpus as an immutable record: the corpus title and a
 * short form of it, the query text, the result text, a flag marking Bible search results, a list
 * of resources and a reference range. Both constructors end in the seven-argument one, which
 * checks the required strings and fixes every field once. The properties then only read those
 * readonly fields back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisible]
    public sealed class TextualSearchResult
    {
        /// <summary>
        /// Passes the corpus title as the abbreviated title too, so AbbreviatedTitle returns the
        /// same string as CorpusTitle.
        /// </summary>
        public TextualSearchResult(
            string strCorpusTitle,
            string strQueryText,
            string strResults,
            bool bIsBibleSearchResult,
            IEnumerable<string> collResources,
            ReferenceRange referenceRange)
            : this(strCorpusTitle, strCorpusTitle, strQueryText, strResults, bIsBibleSearchResult, collResources, referenceRange)
        {
        }

        public TextualSearchResult(
            string strCorpusTitle,
            string strAbbreviatedTitle,
            string strQueryText,
            string strResults,
            bool bIsBibleSearchResult,
            IEnumerable<string> collResources,
            ReferenceRange referenceRange)
        {
            // Only these three strings are checked here; the abbreviated title may be null or
            // empty and is handled below.
            if (strCorpusTitle == null)
            {
                throw new ArgumentNullException("strCorpusTitle");
            }

            if (strQueryText == null)
            {
                throw new ArgumentNullException("strQueryText");
            }

            if (strResults == null)
            {
                throw new ArgumentNullException("strResults");
            }

            m_strCorpusTitle = strCorpusTitle;
            // A null or empty short title falls back to the corpus title, so an argument of ""
            // yields the full corpus title from AbbreviatedTitle.
            m_strAbbreviatedTitle = string.IsNullOrEmpty(strAbbreviatedTitle) ? strCorpusTitle : strAbbreviatedTitle;
            m_strQueryText = strQueryText;
            m_strResults = strResults;
            m_bIsBibleSearchResult = bIsBibleSearchResult;
            // ToList runs the caller's sequence once and copies it, so later changes to the
            // caller's collection don't reach Resources.
            m_collResources = collResources.ToList().AsReadOnly();
            m_referenceRange = referenceRange;
        }

        public string QueryText
        {
            get { return m_strQueryText; }
        }

        /// <summary>
        /// The wrapper rejects adds and removes, so callers cannot alter the list built by the
        /// constructor.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<string> Resources
        {
            get { return m_collResources; }
        }

        public ReferenceRange ReferenceRange
        {
            get { return m_referenceRange; }
        }

        public string CorpusTitle
        {
            get { return m_strCorpusTitle; }
        }

        public string AbbreviatedTitle
        {
            get { return m_strAbbreviatedTitle; }
        }

        public string Results
        {
            get { return m_strResults; }
        }

        public bool IsBibleSearchResult
        {
            get { return m_bIsBibleSearchResult; }
        }



        /* ------------------------------------------------------------------ */
        /*                                                       Member objects */
        /* ------------------------------------------------------------------ */
        private readonly string m_strCorpusTitle;
        /// <summary>
        /// Never null, because it falls back to the corpus title, which the constructor requires.
        /// </summary>
        private readonly string m_strAbbreviatedTitle;
        private readonly string m_strQueryText;
        private readonly System.Collections.ObjectModel.ReadOnlyCollection<string> m_collResources;
        private readonly ReferenceRange m_referenceRange;
        private readonly string m_strResults;
        private readonly bool m_bIsBibleSearchResult;
    }
}
