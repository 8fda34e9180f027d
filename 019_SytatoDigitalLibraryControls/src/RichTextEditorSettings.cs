using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Sytato.DataTypes;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows.Controls;

namespace Sytato.DigitalLibrary.Controls
{
	/// <summary>
	/// Defines <see cref="RichTextEditorSettings"/>.
	/// </summary>
	public sealed class RichTextEditorSettings
	{
		/// <summary>
		/// Gets or sets settings for converting a <see cref="RichTextEditor"/>'s text elements to rich text.
		/// </summary>
		public TextElementsToRichTextSettings TextElementsToRichTextSettings { get; set; }

		/// <summary>
		/// Gets or sets converter for <see cref="Hyperlink"/> in the rich text editor. Permits modification of hyperlink during editing before converting content in 
		/// hyperlink to rich text.
		/// </summary>
		public Action<System.Windows.Documents.Hyperlink> HyperlinkConverter { get; set; }

		/// <summary>
		/// Removes app-only hyperlink commands from an input <see cref="Hyperlink"/>.
		/// </summary>
		public Action<System.Windows.Documents.Hyperlink> DeleteHyperlinkAppCommands { get; set; }

		/// <summary>
		/// A list of links that are automatically converted from plain text to rich text.
		/// </summary>
		public ReadOnlyCollection<DataType> AutoHyperlinkDataTypes { get; set; }

		/// <summary>
		/// A function to convert a resource position URI into a valid Sytato URI.
		/// </summary>
		public Func<String, String, Uri> ConvertResourcePositionToUri { get; set; }

		/// <summary>
		/// Action to directly execute rich text reference.
		/// </summary>
		public Action<RichTextData> RichTextLinkExecutor { get; set; }
		
		/// <summary>
		/// Gets or sets data to use for performing a drag operation on a rich text reference.
		/// </summary>
		public Func<RichTextData, object> RichTextLinkDragDataCreator { get; set; }

		/// <summary>
		/// Shows a tooltip for a rich text link.
		/// </summary>
		public Action<RichTextData, System.Windows.Point> ShowTooltipForRichTextLink { get; set; }

		/// <summary>
		/// Hides any previously shown tooltip for a rich text link.
		/// </summary>
		public Action HideTooltip { get; set; }
		
		/// <summary>
		/// Gets a RichTextEditorSettings instance with default settings.
		/// </summary>
		/// <returns>RichTextEditorSettings instance with default settings.</returns>
		public static RichTextEditorSettings CreateDefaultSettings()
		{
			// Default settings use the outbound filter from editor to rich text and the inbound
			// filter plus DefaultDataToSpanConverter for the reverse. All other delegates stay
			// null.
			return new RichTextEditorSettings {
				TextElementsToRichTextSettings = new TextElementsToRichTextSettings {
					SpanToRichTextInlineConverter = (settings, span) => RichTextEditorUtility.SpanToRichTextInlineConverter(span),
					Filter = RichTextEditorFilters.Outbound,
					ReverseSettings = new RichTextToTextElementsSettings {
						Filter = RichTextEditorFilters.Inbound,
				        DataToSpanConverter = DefaultDataToSpanConverter
					}
				}
			};
		}

		/// <summary>
		/// Data already inside a hyperlink is not wrapped in another hyperlink. It takes the
		/// default data conversion instead.
		/// </summary>
		private static System.Windows.Documents.Span DefaultDataToSpanConverter(RichTextToTextElementsSettings settings, RichTextData data, bool bInHyperlink)
		{
			if (bInHyperlink == false && RichTextUtility.IsLink(data)) {
				var uriLink = new RichTextHyperlink();
				var richTextReference = (data as Sytato.DataTypes.RichText.RichTextReference);
				// References whose data type is hidden become an empty span, so they show no link.
				// The hyperlink created above is then discarded.
				if (richTextReference != null && richTextReference.Reference.DataType.IsHidden) {
					return new System.Windows.Documents.Span(); 
				}
				// Only URI links get a NavigateUri. Any other link data yields a hyperlink with no
				// target.
				var uri = data as RichTextUriLink;
				if (uri != null) {
					uriLink.NavigateUri = uri.Uri;
				}
				return uriLink;
			}
			// This path handles non-link data, or any data already inside a hyperlink.
			return RichTextToTextElementsSettings.CreateDefaultDataSpan(data, bInHyperlink);
		}
	}
}
