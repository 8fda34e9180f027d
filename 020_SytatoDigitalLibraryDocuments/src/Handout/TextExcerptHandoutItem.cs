/*
 * Reads, writes, clones and indexes a handout item made of three rich-text sequences: a title, a
 * content body and a citation. Create reads the reader's child elements by position (title, then
 * content, then citation), the same order in which Save writes the "title", "content" and
 * "citation" elements. Create does not check the element names. Instances never change after
 * construction: the constructor copies each sequence into a list, and the Set methods return a new
 * item. Index sends the plain text of the three parts to the indexer in that same order, and the
 * character and word offsets carry over from one part to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Sytato.DigitalLibrary.Documents.Handout;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.Documents.Handout
{
    public sealed class TextExcerptHandoutItem : HandoutItem
    {
        /// <summary>
        /// Pairs the name "TextExcerpt" with Create, so the kind knows how to build an item of this
        /// type from XML.
        /// </summary>
        public static readonly HandoutItemKind HandoutItemKind = new StandardHandoutItemKind("TextExcerpt", Create);

        private static readonly Logger Log = LogManager.GetLogger("TextExcerptHandoutItem");
        private readonly IEnumerable<RichTextElement> m_seqTitle;
        private readonly IEnumerable<RichTextElement> m_seqContent;
        private readonly IEnumerable<RichTextElement> m_seqCitation;

        public static TextExcerptHandoutItem Create(XmlReader reader)
        {
            IEnumerable<RichTextElement> seqTitle;
            IEnumerable<RichTextElement> seqContent;
            IEnumerable<RichTextElement> seqCitation;
            using (var xcnc = XmlUtility.ReadChildNodes(reader))
            using (var childNodeEnum = xcnc.GetEnumerator())
            {
                // The title must be the first child. Whether a child exists is handed to
                // Verify.IsTrue as the result of MoveNext rather than being read blindly.
                Verify.IsTrue(childNodeEnum.MoveNext());
                using (var xr = childNodeEnum.Current)
                {
                    // Malformed rich text does not stop loading. A FormatException is logged, and
                    // that part is left as an empty sequence while the other parts still load.
                    try
                    {
                        seqTitle = DigitalLibraryRichText.Serializer.ReadRichTextFromXmlChildNodes(xr);
                    }
                    catch (FormatException)
                    {
                        Log.Error("Invalid RichText in the Title field.");
                        seqTitle = Enumerable.Empty<RichTextElement>();
                    }
                }

                Verify.IsTrue(childNodeEnum.MoveNext());
                using (var xr = childNodeEnum.Current)
                {
                    try
                    {
                        seqContent = DigitalLibraryRichText.Serializer.ReadRichTextFromXmlChildNodes(xr);
                    }
                    catch (FormatException)
                    {
                        // The title is read first so that this message can name the item. If the
                        // title also failed to parse, it is empty here and the quotes in the
                        // message are blank.
                        var title = RichTextToPlainText.Convert(seqTitle);
                        Log.Error("Invalid RichText in Content for HandoutItem \"{0}\".", title);
                        seqContent = Enumerable.Empty<RichTextElement>();
                    }
                }

                // The citation is the third child. Any children after it are never read.
                Verify.IsTrue(childNodeEnum.MoveNext());
                using (var xr = childNodeEnum.Current)
                {
                    try
                    {
                        seqCitation = DigitalLibraryRichText.Serializer.ReadRichTextFromXmlChildNodes(xr);
                    }
                    catch (FormatException)
                    {
                        var title = RichTextToPlainText.Convert(seqTitle);
                        Log.Error("Invalid RichText in Citation for HandoutItem \"{0}\".", title);
                        seqCitation = Enumerable.Empty<RichTextElement>();
                    }
                }
            }

            return new TextExcerptHandoutItem(seqTitle, seqContent, seqCitation);
        }

        public TextExcerptHandoutItem(IEnumerable<RichTextElement> seqTitle, IEnumerable<RichTextElement> seqContent, IEnumerable<RichTextElement> seqCitation)
        {
            // ToList copies each sequence, so later changes to the caller's collection do not
            // reach this item, and a lazy query runs only once, here. A null argument makes ToList
            // throw.
            m_seqTitle = seqTitle.ToList();
            m_seqContent = seqContent.ToList();
            m_seqCitation = seqCitation.ToList();
        }

        //  **************************************   HandoutItem implementation   ***************************************
        /// <inheritdoc/>
        public override HandoutItem Clone()
        {
            // The constructor copies the stored lists again, so the clone shares no lists with
            // this item.
            return new TextExcerptHandoutItem(m_seqTitle, m_seqContent, m_seqCitation);
        }

        /// <inheritdoc/>
        public override HandoutItemKind Kind => HandoutItemKind;
        /// <inheritdoc/>
        public override IEnumerable<RichTextElement> Title => m_seqTitle;
        /// <summary>
        /// Returns the stored list itself, exposed only as a sequence.
        /// </summary>
        public IEnumerable<RichTextElement> Content => m_seqContent;
        public IEnumerable<RichTextElement> Citation => m_seqCitation;

        /// <inheritdoc/>
        public override void Save(XmlWriter writer)
        {
            // The elements must stay in this order, because Create matches the children by
            // position, not by name.
            using (XmlWriterUtility.WriteScopedElement(writer, "title"))
            {
                DigitalLibraryRichText.Serializer.WriteRichTextToXml(m_seqTitle, writer);
            }

            using (XmlWriterUtility.WriteScopedElement(writer, "content"))
            {
                DigitalLibraryRichText.Serializer.WriteRichTextToXml(m_seqContent, writer);
            }

            using (XmlWriterUtility.WriteScopedElement(writer, "citation"))
            {
                DigitalLibraryRichText.Serializer.WriteRichTextToXml(m_seqCitation, writer);
            }
        }

        /// <inheritdoc/>
        public override void Index(IDocumentIndexer docIndex, ref int nCharacterOffset, ref int nWordOffset)
        {
            // One language, taken from the current culture rather than from the text, is used for
            // all three parts.
            var languageName = Globalization.Culture.Current.LanguageName;

            // The offsets are passed by ref, so the content and the citation are indexed after the
            // title rather than each starting again from the caller's values.
            DocumentIndexerUtility.IndexWords(docIndex, RichTextToPlainText.Convert(m_seqTitle), languageName, "title", ref nCharacterOffset, ref nWordOffset);
            DocumentIndexerUtility.IndexWords(docIndex, RichTextToPlainText.Convert(m_seqContent), languageName, "content", ref nCharacterOffset, ref nWordOffset);
            DocumentIndexerUtility.IndexWords(docIndex, RichTextToPlainText.Convert(m_seqCitation), languageName, "citation", ref nCharacterOffset, ref nWordOffset);
        }

        //  ******************************************   End HandoutItem   ******************************************
        public TextExcerptHandoutItem SetTitle(IEnumerable<RichTextElement> seqTitle)
        {
            // Returns a new item with the other two parts unchanged. This item is never modified,
            // and the same holds for the other two Set methods.
            return new TextExcerptHandoutItem(seqTitle, m_seqContent, m_seqCitation);
        }

        public TextExcerptHandoutItem SetContent(IEnumerable<RichTextElement> seqContent)
        {
            return new TextExcerptHandoutItem(m_seqTitle, seqContent, m_seqCitation);
        }

        public TextExcerptHandoutItem SetCitation(IEnumerable<RichTextElement> seqCitation)
        {
            return new TextExcerptHandoutItem(m_seqTitle, m_seqContent, seqCitation);
        }
    }
}
