/*
 * Appends a citation footnote to the end of a rich-text stream, placing it inside whatever
 * containers are still open there. The constructor captures the resource info, a snapshot of the
 * page references and the name of a citation format. ExecuteCore resolves the format, builds the
 * citation field values, renders the footnote with GetCitationRichText, and splices it in with
 * AppendInline.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.DataTypes;
using Sytato.DigitalLibrary.Citations;
using Sytato.DigitalLibrary.Resources;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility;
using Wintellect.PowerCollections;

namespace Sytato.DigitalLibrary.Utility.BibleVerseText
{
    public sealed class RichTextAppendCitationFilter : RichTextFilter
    {
        public RichTextAppendCitationFilter
        (
            ResourceInfo info,
            IEnumerable<DataTypeReference> seqReferences,
            string strCitationFormat
        )
        {
            if (seqReferences == null)
                throw new System.ArgumentNullException("seqReferences");
            // The resource info must already carry its citation fields, because ExecuteCore reads
            // m_info.CitationFields as the base set of values.
            if (!info.Fields.Fields.Contains(ResourceField.CitationFields))
                throw new System.ArgumentException("value must contain CitationFields field.", "info");

            m_info = info;
            // The references are copied to a list here, so later changes to the caller's sequence
            // do not reach this filter.
            m_collReferences = seqReferences.ToList().AsReadOnly();
            m_strCitationFormat = strCitationFormat;
        }

        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            CitationFormat citationFormat;
            // An unknown format name falls back to the first registered format; First() throws if
            // no formats are registered at all.
            if (!CitationFormatManager.CitationFormats.TryGetValue(m_strCitationFormat, out citationFormat))
                citationFormat = CitationFormatManager.CitationFormats.First().Value;

            var dictCitationFields = m_info.CitationFields.ToDictionary(kv => kv.Key, kv => kv.Value);
            // With at least one reference, the "pg" value is replaced by every reference rendered
            // in band style and joined with ", ", for example "12, 14-15". With none, "pg" keeps
            // whatever the resource supplied.
            if (m_collReferences.Count != 0)
                dictCitationFields["pg"] = StringUtility.Join(m_collReferences.Select(reference => reference.RenderCurrentCulture(DataTypeRenderStyle.Band)), ", ");

            foreach (var elem in AppendInline(seqRichText, GetCitationRichText(citationFormat, dictCitationFields)))
                yield return elem;
        }

        static private IEnumerable<RichTextElement> AppendInline(IEnumerable<RichTextElement> seqRichText, IEnumerable<RichTextElement> seqAppendRichText)
        {
            // Collects the run of end elements at the tail of the stream. For [ParagraphStart,
            // Run, End] this is the single End, so the citation goes before it and stays inside
            // the paragraph.
            var e = seqRichText.Reverse();
            List<RichTextElement> listEndElements = e.TakeWhile(elem => elem is RichTextEndElement).ToList();

            // The input is enumerated several times (Reverse, Count, Take), so it must give the
            // same elements on each pass.
            int nTotalElements = seqRichText.Count();
            foreach (var elem in seqRichText.Take(nTotalElements - listEndElements.Count))
                yield return elem;
            foreach (var elem in seqAppendRichText)
                yield return elem;
            foreach (var elem in listEndElements)
                yield return elem;
        }

        static private IEnumerable<RichTextElement> GetCitationRichText(CitationFormat format, IDictionary<string, string> dictCitationFields)
        {
            ReadOnlyCollection<RichTextElement> seqCitationRichText = format.RenderCitation(CitationStyle.RichTextFootNote, dictCitationFields, Culture.Current);
            // The footnote holds the rendered citation and is flagged as a citation so that
            // RichTextNamedStyleFilter can give it the citation style.
            yield return new RichTextFootnote { RichText = seqCitationRichText, IsCitation = true };
            yield return new RichTextRun { FontVariant = RichTextFontVariant.Superscript, Text = "1" };
            // Pairs with the footnote start yielded first, so the superscript "1" marker sits
            // inside the footnote.
            yield return new RichTextEndElement();
        }

        readonly private ResourceInfo m_info;
        readonly private ReadOnlyCollection<DataTypeReference> m_collReferences;
        readonly private string m_strCitationFormat;
    }
}
