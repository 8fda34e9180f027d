using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility.Windows;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Sytato.Utility.ViewModels
{
	/// <summary>
	///   Provides properties to customize the way a RichTextFormattedString is converted into TextElements.</summary>
	[ObjectiveCVisible]
	public class RichTextToTextElementsSettings
	{
		/// <summary>
		///   Gets or sets the rich text Filter converter.</summary>
		public RichTextFilter Filter { get; set; }

		/// <summary>
		///   Gets or sets whether or not to consider a single newline the same thing as a space and a double newline a real newline.</summary>
		public bool NewLinesAsSpaces { get; set; }

		/// <summary>
		///   Gets or sets the relative sizes of superscripted and subscripted text.</summary>
		public double RelativeFontSizeOrigin { get; set; }

		/// <summary>
		///   Gets or sets whether or not to simulate superscripted and subscripted text.</summary>
		public bool SimulateSuperscriptSubscript { get; set; }

		/// <summary>
		///   Gets or sets the normal font weight.</summary>
		public FontWeight? NormalFontWeight { get; set; }

		/// <summary>
		///   Gets or sets the bold font weight.</summary>
		public FontWeight? BoldFontWeight { get; set; }

		/// <summary>
		///   Gets or sets whether or not to use the external link icon.</summary>
		public bool UseExternalLinkIcon { get; set; }

		/// <summary>
		///   Gets or sets whether or not to use unicode flow direction, which enables proper RTL and LTR
		///   overriding for quotes and other misplaced punctuation.</summary>
		public bool UnicodeFlowDirection { get; set; }

		/// <summary>
		///   Gets or sets an optional delegate which returns a custom data span for the data.</summary>
		public RichTextToTextElementsDataToSpanConverter DataToSpanConverter { get; set; }

		/// <summary>
		///   Gets or sets an optional delegate which returns a custom inline object inline for the object.</summary>
		public RichTextToTextElementsInlineObjectConverter InlineObjectConverter { get; set; }

		/// <summary>
		///   Clones this instance.</summary>
		/// <returns>
		///   The cloned instance of settings.</returns>
		public RichTextToTextElementsSettings Clone()
		{
			// A shallow copy: the filter and the delegates are shared with the original.
			return new RichTextToTextElementsSettings
			{
				Filter = Filter,
				NewLinesAsSpaces = NewLinesAsSpaces,
				RelativeFontSizeOrigin = RelativeFontSizeOrigin,
				SimulateSuperscriptSubscript = SimulateSuperscriptSubscript,
				NormalFontWeight = NormalFontWeight,
				BoldFontWeight = BoldFontWeight,
				UseExternalLinkIcon = UseExternalLinkIcon,
				UnicodeFlowDirection = UnicodeFlowDirection,
				DataToSpanConverter = DataToSpanConverter,
				InlineObjectConverter = InlineObjectConverter,
			};
		}

		/// <summary>
		///   Gets the default settings.</summary>
		public static RichTextToTextElementsSettings Default = new RichTextToTextElementsSettings();

		/// <summary>
		///   Creates the default data span.</summary>
		/// <param name="data">
		///   The data to create the span for.</param>
		/// <param name="bInHyperlink">
		///   A flag specifying whether or not the default data span is inside a hyperlink.</param>
		/// <returns>
		///   The span.</returns>
		public static Span CreateDefaultDataSpan(RichTextData data, bool bInHyperlink)
		{
			var link = data as RichTextUriLink;
			// A link nested inside an existing hyperlink becomes a plain Span, as a Hyperlink may
			// not contain another Hyperlink.
			if (link != null && link.Uri != null && !bInHyperlink)
			{
				return new Hyperlink
				{
					NavigateUri = link.Uri,
				};
			}

			return new Span();
		}

		/// <summary>
		///   Creates an inline object inline.</summary>
		/// <param name="inlineObject">
		///   The inline object to create the inline for. This currently only supports UI-type inline objects.</param>
		/// <returns>
		///   An inline that renders the inline object. Null if not supported.</returns>
		public static Inline CreateDefaultInlineObjectInline(RichTextInlineObject inlineObject)
		{
			return CreateDefaultInlineObjectInline(inlineObject, null);
		}

		/// <summary>
		///   Creates an inline object inline.</summary>
		/// <param name="inlineObject">
		///   The inline object to create the inline for. This currently only supports UI-type inline objects.</param>
		/// <param name="fnGetImageFromUri">
		///   The Func messages to get images. This should accept a location on the local system specified by the uri packing
		///   scheme, and no other schemes. This function is optional, and if not supplied, the method uses the BitmapSourceUtility
		///   to load the image.</param>
		/// <returns>
		///   An inline that renders the inline object. Null if not supported.</returns>
		public static Inline CreateDefaultInlineObjectInline(RichTextInlineObject inlineObject,
			Func<Uri, ImageSource> fnGetImageFromUri)
		{
			var mediaObject = inlineObject as RichTextUriMedia;
			// Only media with a URI is turned into an inline; anything else returns null and the
			// caller has to handle that.
			if (mediaObject != null && mediaObject.Uri != null)
			{
				if (fnGetImageFromUri == null)
					fnGetImageFromUri = BitmapSourceUtility.CreateFromLocalUri;

				return new InlineUIContainer
				{
					Child = CreateImage(mediaObject, fnGetImageFromUri),
				};
			}

			return null;
		}

		/// <summary>
		///   Creates an image.</summary>
		/// <param name="media">
		///   The media object.</param>
		/// <param name="fnGetImageFromUri">
		///   The Func messages to get images. This should accept a location on the local system specified by the uri packing
		///   scheme, and no other schemes.</param>
		/// <returns>
		///   The image.</returns>
		public static Image CreateImage(RichTextUriMedia media, Func<Uri, ImageSource> fnGetImageFromUri)
		{
			var image = new Image
			{
				Source = fnGetImageFromUri(media.Uri),
			};

			// Only the sizes that are given are applied, so a missing one is left to the image's
			// natural size.
			if (media.Height != null)
				image.Height = media.Height.Value;

			if (media.Width != null)
				image.Width = media.Width.Value;

			if (media.Float != null)
			{
				// Float only sets horizontal alignment; any other value leaves the default
				// alignment.
				switch (media.Float.Value)
				{
					case RichTextFloat.Left:
						image.HorizontalAlignment = HorizontalAlignment.Left;
						break;
					case RichTextFloat.Right:
						image.HorizontalAlignment = HorizontalAlignment.Right;
						break;
				}
			}

			return image;
		}
	}
}
