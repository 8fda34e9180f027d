using Sytato.Utility.Windows;

namespace Sytato.Utility.ViewModels
{
	/// <summary>
	/// The object our markup gets deserialized into
	/// </summary>
	public class RichTextFormatProperties
	{
		/// <summary>
		/// Gets or sets the paragraph properties.
		/// </summary>
		/// <value>The paragraph properties.</value>
		public StandardTextParagraphProperties ParagraphProperties { get; set; }

		/// <summary>
		/// Gets or sets the run properties.
		/// </summary>
		/// <value>The run properties.</value>
		public StandardTextRunProperties RunProperties { get; set; }

		/// <summary>
		/// Gets or sets the hyperlink run properties.
		/// </summary>
		/// <value>The hyperlink run properties.</value>
		public StandardTextRunProperties HyperlinkRunProperties { get; set; }

		/// <summary>
		/// Gets or sets the active hyperlink run properties.
		/// </summary>
		/// <value>The active hyperlink run properties.</value>
		public StandardTextRunProperties ActiveHyperlinkRunProperties { get; set; }
	}
}
