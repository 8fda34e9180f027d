/*
 * Holds the text, styling, measured size and native markup data used to render one preview item.
 * Setting RichText copies the elements into a read-only list and derives PlainText at once.
 * TextSource is built lazily from the rich text and run properties, and is dropped whenever either
 * changes so that the next read rebuilds it. Native state lives in two handles: a padding
 * rectangle allocated in the constructor and a markup format pointer attached through Markup.
 * Dispose destroys both and then disposes the handles.
 */
using Sytato.DigitalLibrary.Resources;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Markup;
using System;
using System.Runtime.ExceptionServices;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media.TextFormatting;
using ClrUtil;
namespace Sytato.DigitalLibrary.Lorvinix
{
    internal class VisualMarkupPreviewRenderGroup : IDisposable
    {
        private TextInsertResourceMarkupPlacement m_placement; private TextEffect m_textEffect;
        private StandardTextParagraphProperties m_paragraphProperties; private Color32? m_effectColor; private Color32? m_foregroundColor; private int m_verticalMargin;
        private double m_baseline; private string m_strPlainText;
        private ReadOnlyCollection<RichTextElement> m_collRichText; private StandardTextRunProperties m_runProperties; private RichTextTextSource m_textSource;
        /// <summary>
        /// A group of the given rich text in the given run style (its placement and effect are the defaults), with
        /// an empty padding rectangle (PaddingRect).
        /// </summary>
        public unsafe VisualMarkupPreviewRenderGroup(IEnumerable<RichTextElement> richText, StandardTextRunProperties runProperties)
        {
            // The rectangle memory is owned by m_npPaddingRect from here on and is released only
            // through Dispose.
            m_npPaddingRect.Attach((tagRECT*)Module1.@new(sizeof(tagRECT)));
            RichText = richText;
            RunProperties = runProperties;
        }
        /// <summary>
        /// Releases the native markup format and then the padding rectangle; Dispose calls this
        /// before disposing the handles themselves.
        /// </summary>
        private void DestroyNativeObjects()
        {
            m_npMarkupFormat.Destroy();
            m_npPaddingRect.Destroy();
        }
        public TextInsertResourceMarkupPlacement Placement { get { return m_placement; } }
        public TextEffect TextEffect { get { return m_textEffect; } }
        public StandardTextParagraphProperties ParagraphProperties { get { return m_paragraphProperties; } set { m_paragraphProperties = value; } }
        public Color32? EffectColor { get { return m_effectColor; } set { m_effectColor = value; } }
        public Color32? ForegroundColor { get { return m_foregroundColor; } set { m_foregroundColor = value; } }
        public int VerticalMargin { get { return m_verticalMargin; } set { m_verticalMargin = value; } }
        public double Baseline { get { return m_baseline; } set { m_baseline = value; } }
        /// <summary>
        /// Once a pointer is assigned here, the handle holds it and destroys it in
        /// DestroyNativeObjects.
        /// </summary>
        public unsafe CMarkupFormat* Markup { get { return m_npMarkupFormat.GetPtr(); } set { m_npMarkupFormat.Attach(value); } }
        public double Height { get { return m_fHeight; } set { m_fHeight = value; } }
        public double Width { get { return m_fWidth; } set { m_fWidth = value; } }
        /// <summary>
        /// The returned pointer refers to memory owned by the handle, so it stays valid only until
        /// the group is disposed.
        /// </summary>
        public unsafe tagRECT* PaddingRect { get { return (tagRECT*)m_npPaddingRect; } }
        public double AdditionalRightSidePadding { get { return m_additionalRightSidePadding; } set { m_additionalRightSidePadding = value; } }
        public double AdditionalLeftSidePadding { get { return m_additionalLeftSidePadding; } set { m_additionalLeftSidePadding = value; } }
        public StandardTextRunProperties RunProperties
        {
            get { return m_runProperties; }
            set
            {
                // Together with the check in RichText, this keeps both inputs of TextSource
                // non-null after construction.
                if (value == null)
                    throw new ArgumentNullException("value");
                m_runProperties = value;
                // Clears the cached source so the next TextSource read applies the new run style.
                m_textSource = null;
            }
        }
        public IEnumerable<RichTextElement> RichText
        {
            get { return m_collRichText; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                // Copying makes a snapshot: a lazy sequence is enumerated once, and later changes
                // to the caller's collection do not reach the group.
                m_collRichText = new List<RichTextElement>(value).AsReadOnly();

                // Computed eagerly here so PlainText always matches the current RichText.
                m_strPlainText = RichTextToPlainText.Convert(m_collRichText, WorkState.ToDo);
                m_textSource = null;
            }
        }
        public string PlainText { get { return m_strPlainText; } }
        public RichTextTextSource TextSource
        {
            get
            {
                // Built only on demand. For example, setting RunProperties and then reading
                // TextSource twice creates one source, which both reads return.
                if (m_textSource == null)
                    m_textSource
                        = RichTextTextSource.Create(m_collRichText, m_runProperties);

                return m_textSource;
            }
        }
        private readonly MarkupFormatHandle m_npMarkupFormat
            = new MarkupFormatHandle();

        private readonly RectHandle m_npPaddingRect
            = new RectHandle();

        private double m_fHeight;
        private double m_fWidth;
        private double m_additionalRightSidePadding;
        private double m_additionalLeftSidePadding;

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(global::System.Boolean disposing) {
			// Native data is released only when disposing is true; a false call releases nothing.
			if (disposing) {
				// The nested finally blocks make both handle Dispose calls run even if destroying
				// the native data throws.
				try {
					DestroyNativeObjects();
				}
				finally {
                    try
                    {
                        m_npPaddingRect.Dispose();
                    }
                    finally
                    {
                        m_npMarkupFormat.Dispose();
                    }

				}
			}
		}

        public void Dispose() {
			Dispose(true);
			global::System.GC.SuppressFinalize(this);
		}
    }
}
