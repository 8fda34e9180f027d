using System;

namespace Sytato.RichText.Conversions
{
	/// <summary>
	/// Settings for RichText to RTF conversion.
	/// </summary>
	public sealed class RichTextToRtfSettings
	{
		/// <summary>
		/// The default settings: footnote references are RTF's automatic numbers.
		/// </summary>
		public static readonly RichTextToRtfSettings Default = new RichTextToRtfSettings();

		/// <summary>
		/// Settings for WordPerfect, which does not number footnotes itself: the footnote reference
		/// is written as it is, in the body and in the footnote.
		/// </summary>
		public static readonly RichTextToRtfSettings WordPerfect = new RichTextToRtfSettings
		{
			FootnoteDestinations = RichTextToRtfFootnoteDestinations.Body | RichTextToRtfFootnoteDestinations.Footnote,
		};

		/// <summary>
		/// Optional.  Converts a RichTextData instance into a resolvable Uri for a hyperlink.
		/// </summary>
		public Func<RichTextData, Uri> DataToUriConverter { get; set; }

		/// <summary>
		/// Gets or sets the destinations that contain the footnote reference itself instead of the
		/// automatic-number placeholder.
		/// </summary>
		public RichTextToRtfFootnoteDestinations FootnoteDestinations { get; set; }
	}
}
