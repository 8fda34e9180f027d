/*
 * Holds the options for turning WPF text elements into rich text inlines. A shared Default
 * instance is available. CreateDefaultHyperlinkData turns a hyperlink span into rich text data.
 */
using System;
using System.Windows.Documents;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility.ViewModels;

namespace Sytato.Utility.Windows.Controls
{
	public class TextElementsToRichTextSettings
	{
		public static TextElementsToRichTextSettings Default = new TextElementsToRichTextSettings();

		public TextElementsToRichTextSettings()
		{
		}

		public RichTextToTextElementsSettings ReverseSettings { get; set; }

		public bool InheritLanguage { get; set; }

		public TextElementsToRichTextSpanToRichTextInlineConverter SpanToRichTextInlineConverter { get; set; }

		public bool IncludeInheritedFontFamily { get; set; }

		public bool IncludeInheritedFontSize { get; set; }

		public RichTextFilter Filter { get; set; }

		/// <summary>
		/// Tries three cases in order: a RichTextHyperlink that already carries RichTextData
		/// returns that data. A WPF Hyperlink with an absolute NavigateUri becomes a
		/// RichTextUriLink. Anything else, including a relative or null URI, falls back to an empty
		/// RichTextSpan.
		/// </summary>
		public static RichTextInline CreateDefaultHyperlinkData(Span span)
		{
			RichTextHyperlink hyperlink = span as RichTextHyperlink;
			if (hyperlink != null && hyperlink.RichTextData != null)
			{
				return hyperlink.RichTextData;
			}

			System.Windows.Documents.Hyperlink systemHyperlink = span as System.Windows.Documents.Hyperlink;
			if (systemHyperlink != null && systemHyperlink.NavigateUri != null && systemHyperlink.NavigateUri.IsAbsoluteUri)
			{
				return new RichTextUriLink {Uri = systemHyperlink.NavigateUri};
			}
			
			return new RichTextSpan();
		}
	}
}
