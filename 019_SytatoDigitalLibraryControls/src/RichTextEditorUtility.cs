/*
 * Helpers for the digital library rich text editor turn a WPF Span into a rich text inline,
 * validate rich text URIs, and normalize or strip pasted text elements. Transform clamps font
 * sizes to the range the editor offers, clears block borders, applies the settings'
 * HyperlinkConverter and drops zero list padding. Filter removes embedded UI containers and
 * anchored elements from the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Sytato.DataTypes.RichText;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility.Logging;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Controls
{
	public static class RichTextEditorUtility
	{
		public static RichTextInline SpanToRichTextInlineConverter(Span span)
		{
			var link = span as Hyperlink;
			if (link != null) {
				// Only a Hyperlink whose URI RichTextDataUtility converts becomes a link. Anything
				// else becomes a new plain RichTextSpan.
				var uriLink = RichTextDataUtility.UriToRichTextLink(link.NavigateUri);
				if (uriLink != null)
					return uriLink;
			}

			return new RichTextSpan();
		}

		public static Uri TryCreateRichTextUri(string strUri)
		{
			Uri uri;
			// Returns null for relative or unparsable strings and for absolute URIs that
			// IsValidRichTextUri rejects.
			if (Uri.TryCreate(strUri, UriKind.Absolute, out uri) == false || RichTextUtility.IsValidRichTextUri(uri) == false) {
				return null;
			}
			return uri;
		}
		
		internal static void Transform(IEnumerable<TextElement> seqTextElements, DigitalLibraryRichTextEditor richTextEditor)
		{
			//clamp pasted content within bounds
			var nMaxFontSize = richTextEditor.FontSizes.Max();
			// Max and Min throw on an empty sequence, so FontSizes must hold at least one size.
			// For example, sizes 8..72 turn 96 into 72 and 6 into 8.
			var nMinFontSize = richTextEditor.FontSizes.Min();

			//Remove borders from Figures, BlockUIContainers and Tables.

			foreach (var textElement in seqTextElements) {
				//When paragraphs are split, styling in the first paragraph can propagate to the second leaving
				//it clamped to a too-large or too-small font size
				if (textElement.FontSize > nMaxFontSize) {
					textElement.FontSize = nMaxFontSize;
				}
				else if (textElement.FontSize < nMinFontSize) {
					textElement.FontSize = nMinFontSize;
				}
				
				var block = textElement as Block;
				if (block != null) {
					// ClearValue drops the local brush so the value falls back to style or
					// default, and the thickness is set to zero.
					block.ClearValue(Block.BorderBrushProperty);
					block.BorderThickness = s_thicknessZero;
				}

				if (richTextEditor.RichTextEditorSettings.HyperlinkConverter != null) {
					var link = textElement as Hyperlink;
					if (link != null) {
						richTextEditor.RichTextEditorSettings.HyperlinkConverter(link);
					}
				}
				var list = textElement as List;
				if (list != null) {
					if (list.Padding.Equals(new Thickness(0.0))) {
						// A zero padding is removed as a local value so the list's default padding
						// applies again.
						list.ClearValue(Block.PaddingProperty);
					}
				}
			}
		}

		internal static void Filter(IEnumerable<TextElement> seqTextElements, DigitalLibraryRichTextEditor richTextEditor)
		{
			var seqFilterElements = seqTextElements.Where(x => x is BlockUIContainer || x is AnchoredBlock || x is InlineUIContainer).
				ToList(); //copy sequence because it is about to be modified
			
			foreach (var element in seqFilterElements) {
				var block = element as Block;

				if (block != null) {
					// Blocks are removed from the document's top-level Blocks collection.
					richTextEditor.Document.Blocks.Remove(block);
					continue;
				}

				var inline = element as Inline;
				if (inline != null) {
					DependencyObject ancestor = inline;
					// This walks up the parents to the first Span or Paragraph and removes the
					// element from that owner's Inlines collection.
					while ((ancestor = VisualTreeUtility.GetParent(ancestor)) != null) {
						var span = ancestor as Span;
						if (span != null) {
							span.Inlines.Remove(inline);
							break;
						}

						var paragraph = ancestor as Paragraph;
						if (paragraph != null) {
							paragraph.Inlines.Remove(inline);
							break;
						}
					}

					if (ancestor == null) { //break was never hit - code to remove inline wasn't executed
						Log.Warn("Unable to remove item '{0}' from pasted content, cannot find parent with Inlines property.", element);
					}
					continue;
				}

				Log.Warn("Unable to remove item '{0}' from pasted content.", element);
			}
		}

		private static readonly Logger Log = LogManager.GetLogger("RichTextEditorUtility");

		private static readonly Thickness s_thicknessZero = new Thickness(0.0);
	}
}
