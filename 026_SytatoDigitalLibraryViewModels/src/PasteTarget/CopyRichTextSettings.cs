/*
 * Holds the flags and converter settings that choose which clipboard formats a rich-text copy
 * produces, with presets for all formats, HTML only or plain text only.
 */
using Sytato.RichText.Conversions;
using System;

namespace Sytato.DigitalLibrary.ViewModels.PasteTarget
{
	public sealed class CopyRichTextSettings
	{
		public static CopyRichTextSettings CreateFromPreset(CopyRichTextSettingsPreset style)
		{
			switch (style)
			{
				case CopyRichTextSettingsPreset.All:
					// All builds a new instance on every read, so changing the returned settings
					// never alters later presets.
					return All;
				case CopyRichTextSettingsPreset.Html:
					// Html-only leaves HtmlSettings null, so the copy code falls back to default
					// HTML settings.
					return new CopyRichTextSettings() { Html = true };
				case CopyRichTextSettingsPreset.PlainText:
					return new CopyRichTextSettings() { PlainText = true };
				default:
					// Any other value, including an undefined enum cast, throws.
					throw new ArgumentException("unsupported copy style.", "style");
			}
		}

		public bool Html { get; set; }
		public bool PlainText { get; set; }
		public bool Xaml { get; set; }
		public bool ProclaimRichText { get; set; }

		/// <summary>
		/// RTF has no bool flag; a non-null RtfSettings is what requests RTF output.
		/// </summary>
		public RichTextToRtfSettings RtfSettings { get; set; }
		public RichTextToHtmlSettings HtmlSettings { get; set; }

		public static CopyRichTextSettings All
		{
			get
			{
				return new CopyRichTextSettings()
				{
					Html = true,
					PlainText = true,
					Xaml = true,
					RtfSettings = new RichTextToRtfSettings
					{
						DataToUriConverter = RichTextConversionUtility.StandardDataToUriConverter
					},
					HtmlSettings = new RichTextToHtmlSettings
					{
						DataToUriConverter = RichTextConversionUtility.StandardDataToUriConverter
					}
				};
			}
		}
	}
}
