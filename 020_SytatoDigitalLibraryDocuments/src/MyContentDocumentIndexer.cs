using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents
{
    /// <summary>
    /// Utility class to be used by the indexer of any content document class.
    /// </summary>
    public abstract class MyContentDocumentIndexer : IDisposable
    {
        /// <summary>
        /// This field is not readonly because Dispose passes it by reference.
        /// </summary>
        IDocumentIndexer m_documentIndexer;


        /// <summary>
        /// This is used to indicate that the given characterOffset of the document will not hold a value on its own,
        /// so any subsequent index added after calling SetOffsetPastEnd should be in a beginning-of-line context.
        /// Typically this is used in tables that have a line break at the end of the last cell.
        /// </summary>
        /// <param name="characterOffset"></param>
        public void SetOffsetPastEnd(int characterOffset)
        {
            // A section end at this offset makes the next index added start in a beginning-of-line
            // context.
            this.DocumentIndexer.AddDefaultSectionEnd(characterOffset);
        }

        /// <summary>
        /// Indexes the words of a generic string and ensures that quotes return more exact results.
        /// </summary>
        /// <param name="text">The text to be indexed.</param>
        /// <param name="language">The language of the text.</param>
        /// <param name="fields">A comma-separated string value of fields to use for indexing.</param>
        /// <param name="characterOffset">The identifier for the location of the first character of the text.</param>
        /// <param name="wordOffset">The identifier for the location of the first word of the text.</param>  
        public void IndexWords(string text, LanguageName language, string fields, ref int characterOffset, ref int wordOffset)
        {
            DocumentIndexerUtility.IndexWords(m_documentIndexer, text, language, fields, ref characterOffset, ref wordOffset);
        }

        /// <summary>
        /// Indexes the words of a generic string and ensures that quotes return more exact results.
        /// </summary>
        /// <param name="text">The text to be indexed.</param>
        /// <param name="language">The language of the text.</param>
        /// <param name="fields">A comma-separated string value of fields to use for indexing.</param>
        /// <param name="characterOffset">The identifier for the location of the first character of the text.</param>
        /// <param name="wordOffset">The identifier for the location of the first word of the text.</param>  
        public virtual void IndexWordsWithPreview(string text, LanguageName language, string fields, ref int characterOffset, ref int wordOffset)
        {
            // The base behaves exactly like IndexWords. Subclasses override it to record preview
            // data.
            DocumentIndexerUtility.IndexWords(m_documentIndexer, text, language, fields, ref characterOffset, ref wordOffset);
        }

        /// <summary>
        /// Indexes the given "DataTypeReference" by indexing the words from its textual representation.
        /// </summary>
        /// <param name="reference">The Bible reference to be indexed.</param>
        /// <param name="fields">A comma-separated string value of fields to use for indexing.</param>
        /// <param name="characterOffset">The identifier for the location of the first character of the text.</param>
        /// <param name="wordOffset">The identifier for the location of the first word of the text.</param>  
        public void IndexReference(DataTypeReference reference, string fields, ref int characterOffset, ref int wordOffset)
        {
            DocumentIndexerUtility.IndexReference(m_documentIndexer, reference, fields, ref characterOffset, ref wordOffset);
        }

        /// <summary>
        /// Instead of indexing the reference as a Bible reference, index it as text.
        /// </summary>
        /// <param name="reference">The reference to index.</param>
        /// <param name="language">The language of the text.</param>
        /// <param name="fields">A comma-separated string value of fields to use for indexing.</param>
        /// <param name="characterOffset">The identifier for the location of the first character of the reference text.</param>
        /// <param name="wordOffset">The identifier for the location of the first word of the reference text.</param>  
        public void IndexReferenceAsText(DataTypeReference reference, LanguageName language, string fields, ref int characterOffset, ref int wordOffset)
        {
            string text = reference.ToString();
            // The word count ignores punctuation. For example, a 7-character text with 2 words
            // advances the offsets by 7 and 2.
            int wordCount = WordBreaker.GetWords(text, language, WordBreakerOptions.IgnorePunctuation).Count();
            // One posting spans the whole reference text at the current offsets.
            m_documentIndexer.AddPosting(reference, characterOffset, text.Length, wordOffset, wordCount, fields, 0, 0, 0, 0);

            characterOffset += text.Length;
            wordOffset += wordCount;
        }

        /// <summary>
        /// Instead of indexing the given text as part of the document, specify the text for this posting.
        /// This is useful for adding postings for non-text elements of the document, like pictures.
        /// </summary>
        /// <param name="reference">The Bible reference or other type of reference to create a posting for.</param>
        /// <param name="text">The text to index.</param>
        /// <param name="language">The language of the text.</param>
        /// <param name="fields">A comma-separated string value of fields to use for indexing.</param>
        /// <param name="characterOffset">The identifier for the location of the first character of the text.</param>
        /// <param name="wordOffset">The identifier for the location of the first word of the text.</param>
        public void IndexReferenceAsPreviewText(DataTypeReference reference, string text, LanguageName language, string fields, ref int characterOffset, ref int wordOffset)
        {
            // The posting covers exactly the span that IndexWordsWithPreview consumed. Because
            // that method is virtual, the span depends on any override. For example, offsets
            // 100/20 that advance to 106/21 give a posting at 100, 6 characters long, at word 20
            // with 1 word.
            int originalCharacterOffset = characterOffset;
            int originalWordOffset = wordOffset;

            IndexWordsWithPreview(text, language, fields, ref characterOffset, ref wordOffset);
            // The posting is added after the words are indexed, because the lengths are only known
            // once the offsets have advanced.
            m_documentIndexer.AddPosting(reference, originalCharacterOffset, characterOffset - originalCharacterOffset, originalWordOffset, wordOffset - originalWordOffset, fields, 0, 0, 0, 0);
        }

        /// <summary>
        /// Indexes the given text-based RichTextElement tree using language contexts.
        /// </summary>
        /// <param name="richText">The top-level element of the tree to index.</param>
        /// <param name="language">The language of the entire text tree, at the top-level.</param>
        /// <param name="fields">A comma-separated string value of fields to use for indexing.</param>
        /// <param name="characterOffset">The identifier for the location of the first character of the text.</param>
        /// <param name="wordOffset">The identifier for the location of the first word of the text.</param>
        /// <param name="state">The IWorkState object to monitor progress and cancellation of the indexing operation.</param>
        public void IndexRichText(IList<RichTextElement> richText, LanguageName language, string fields, ref int characterOffset, ref int wordOffset, IWorkState state)
        {
            IndexRichText(richText, language, fields, ref characterOffset, ref wordOffset, false, state);
        }

        /// <summary>
        /// Like IndexRichText, but includes metadata in the stored index used for creating the preview text.
        /// </summary>
        /// <param name="richText">The top-level element of the tree to index.</param>
        /// <param name="language">The language of the entire text tree, at the top-level.</param>
        /// <param name="fields">A comma-separated string value of fields to use for indexing.</param>
        /// <param name="characterOffset">The identifier for the location of the first character of the text.</param>
        /// <param name="wordOffset">The identifier for the location of the first word of the text.</param>
        /// <param name="state">The IWorkState object to monitor progress and cancellation of the indexing operation.</param>
        public void IndexRichTextWithPreview(IList<RichTextElement> richText, LanguageName language, string fields, ref int characterOffset, ref int wordOffset, IWorkState state)
        {
            IndexRichText(richText, language, fields, ref characterOffset, ref wordOffset, true, state);
        }


        /// <summary>
        /// Adds a break between sections of content to be used when formatting history preview text.
        /// </summary>
        public virtual void AddPreviewBreak()
        {
        }

        #region Private Methods

        private void IndexRichText(IList<RichTextElement> richText, LanguageName language, string fields, ref int characterOffset, ref int wordOffset, bool includePreviewData, IWorkState state)
        {
            // The list is copied because the walk removes and appends items, and the caller's list
            // must stay unchanged.
            List<RichTextElement> siblings = new List<RichTextElement>();
            siblings.AddRange(richText);


            // If we aren't able to begin work, then a cancellation was requested
            if (!state.TryBeginWork())
                return;

            ElementInfoStack stack = new ElementInfoStack(language);

            // Walk the tree by pushing siblings onto the stack and visiting each with recursion
            while (siblings.Count > 0)
            {
                // Leave the language context of each container whose children have all been visited
                while (siblings.Count <= stack.Peek().SiblingsAfter)
                    stack.Pop();

                RichTextElement element = siblings[0];

                siblings.RemoveAt(0);

                // If the language attribute is specified then use it
                LanguageName elementLanguage = StringUtility.GetEnum(element.LanguageCode, LanguageName.Neutral);

                // Only the plain path adds this break, and only when something was already indexed
                // and the previous offset has no recommended range end. The section is then closed
                // just before the new content.
                if (!includePreviewData && characterOffset > 0 && DocumentIndexer.GetRecommendedRangeEnd(characterOffset - 1) == ReferenceOffset.Invalid)
                {
                    // If were adding content after an invalid offset, the default section ended, so add a new range
                    DocumentIndexer.AddDefaultSectionEnd(characterOffset - 1);
                }

                // This looks at the last pending sibling, not the next one. The preview path skips
                // it because that path keeps a single section.
                if (siblings.Count > 0 && !(siblings[siblings.Count - 1] is LineBreakElement ||
                                            siblings[siblings.Count - 1] is ParagraphBreakElement ||
                                            siblings[siblings.Count - 1] is PictureElement))
                {
                    // don't need to check here if we're including preview data since this will just be a noop since there will just be one section anyway
                    DocumentIndexer.AddDefaultSectionEnd(characterOffset);
                }

                // if there's no language context here, check the stack for the next best context
                if (elementLanguage == LanguageName.Neutral)
                    elementLanguage = stack.GetCurrentLanguage();

                // Append the element to the string
                if (element.GetType() == typeof(RichTextString))
                {
                    string text = ((RichTextString)element).GetText();

                    if (text != null)
                    {
                        if (includePreviewData)
                            IndexWordsWithPreview(text, elementLanguage, fields, ref characterOffset, ref wordOffset);
                        else
                            IndexWords(text, elementLanguage, fields, ref characterOffset, ref wordOffset);
                    }

                    // Empty strings at the front of a run of string siblings, except the last, are
                    // removed unindexed. For example, after X with ["", "", C, LB] pending, the two
                    // empty strings are dropped and C and LB remain.
                    while (siblings.Count > 1 && siblings[0] is RichTextString && siblings[1] is RichTextString && string.IsNullOrEmpty(((RichTextString)siblings[0]).GetText()))
                    {
                        siblings.RemoveAt(0); // remove the empty string that breaks chain of string elements
                    }
                    continue;
                }
                else if (element is RichTextString)
                {
                    string text = ((RichTextString)element).GetText();

                    // an empty string in the middle, e.g. [ "...e.", "LB", "", "This means..."), may break restoring phrase searches, quotes, etc.
                    if (characterOffset > 0 && DocumentIndexer.GetRecommendedRangeEnd(characterOffset) == ReferenceOffset.Invalid
                        && text != null && text.Length == 0 && siblings.Count > 1 && !(siblings[0] is LineBreakElement) && !(siblings[0] is ParagraphBreakElement) && !(siblings[0] is PictureElement))
                    {
                        if (includePreviewData)
                            AddPreviewBreak();
                        else
                            DocumentIndexer.AddDefaultSectionEnd(characterOffset);
                    }
                }

                // Ok, since we didn't have string content, see if we have special formatting
                if (element is FormattingElement)
                {
                    if (element is LineBreakElement)
                    {
                        // Breaks take up no positions. They only end a section (plain path) or
                        // mark a preview break.
                        if (includePreviewData)
                            AddPreviewBreak();
                        else
                            DocumentIndexer.AddDefaultSectionEnd(characterOffset);
                        continue;
                    }

                    if (element is ParagraphBreakElement)
                    {
                        if (includePreviewData)
                            AddPreviewBreak();
                        else
                            DocumentIndexer.AddDefaultSectionEnd(characterOffset);
                        continue;
                    }

                    // Indents take up no character or word positions.
                    if (element is ParagraphIndentElement)
                    {
                        continue;
                    }
                }

                ReferenceElement referenceElement = element as ReferenceElement;

                if (referenceElement != null)
                {
                    // A null reference produces no posting and leaves both offsets unchanged.
                    if (referenceElement.Reference != null)
                        IndexReference(referenceElement.Reference, fields, ref characterOffset, ref wordOffset);

                    continue;
                }

                // Index pictures using their name as text
                PictureElement pictureElement = element as PictureElement;

                if (pictureElement != null)
                {
                    string pictureElementText = pictureElement.Name;

                    // A name that is null or shorter than 3 characters after trimming becomes
                    // "Object". Only the preview path indexes this text. The plain path indexes
                    // the reference's own string.
                    if (pictureElementText == null || pictureElementText.Trim().Length < 3)
                        pictureElementText = "Object";

                    if (includePreviewData)
                        IndexReferenceAsPreviewText(pictureElement.PictureReference, pictureElementText, elementLanguage, fields, ref characterOffset, ref wordOffset);
                    else
                        IndexReferenceAsText(pictureElement.PictureReference, elementLanguage, fields, ref characterOffset, ref wordOffset);

                    continue;
                }

                // if there are no children, continue to next element to save on some unnecessary push/pops
                if (element.Count == 0)
                    continue;

                // navigate further down the tree
                List<RichTextElement> children = new List<RichTextElement>();

                foreach (RichTextElement rich in element)
                {
                    children.Add(rich);
                }

                // This entry becomes the language context that the Neutral children inherit.
                stack.Push(new ElementInfo
                {
                    Element = element,
                    IndexedOffset = characterOffset,
                    WordOffset = wordOffset,
                    Language = elementLanguage,
                    SiblingsAfter = siblings.Count
                });
                siblings.InsertRange(0, children);
            }
        }

        private sealed class ElementInfo
        {
            public int IndexedOffset { get; set; }
            public int WordOffset { get; set; }
            public RichTextElement Element { get; set; }
            public LanguageName Language { get; set; }
            public int SiblingsAfter { get; set; }
        }

        private class ElementInfoStack
        {
            private readonly Stack<ElementInfo> m_stack = new Stack<ElementInfo>();
            private readonly LanguageName m_defaultLanguage;

            public ElementInfoStack(LanguageName defaultLanguage)
            {
                m_defaultLanguage = defaultLanguage;
                // The bottom entry holds the top-level language, so Peek always has an entry to
                // read.
                m_stack.Push(new ElementInfo { Language = defaultLanguage });
            }

            public LanguageName GetCurrentLanguage()
            {
                // A Neutral entry falls back to the default language, not to an outer entry.
                LanguageName stackLanguage = m_stack.Peek().Language;
                if (stackLanguage != LanguageName.Neutral)
                {
                    return stackLanguage;
                }
                return m_defaultLanguage;
            }

            public void Push(ElementInfo info)
            {
                m_stack.Push(info);
            }

            public ElementInfo Pop()
            {
                return m_stack.Pop();
            }

            public ElementInfo Peek()
            {
                return m_stack.Peek();
            }
        }

        #endregion Private Methods

        #region Constructors/Destructor

        /// <summary>
        /// This uses a given IDocumentIndexer as an engine to determine the index of the document based on the class's IndexedState.
        /// </summary>
        /// <param name="documentIndexer">The IDocumentIndexer that will serve as the engine for indexing.</param>
        protected MyContentDocumentIndexer(IDocumentIndexer documentIndexer)
        {
            m_documentIndexer = documentIndexer;
        }

        /// <summary>
        /// Utility function for subclasses to get to the document indexer so they can add attributes directly.
        /// </summary>
        protected IDocumentIndexer DocumentIndexer
        {
            get { return m_documentIndexer; }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This class owns the indexer given to the constructor and disposes it here.
                DisposableUtility.Dispose(ref m_documentIndexer);
            }
        }
        #endregion Constructors/Destructor

        #region IDisposable and related code
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable implementation
    }
}
