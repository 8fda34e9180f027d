using System.Windows.Media.TextFormatting;
using Sytato.RichText;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Represents a text-formatming character span to be drawn as a hyperlink.
	/// </summary>
	public class HyperlinkCharacters : TextCharacters
	{
		#region constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public HyperlinkCharacters(string characterString, TextRunProperties textRunProperties, RichTextData richTextData)
			: base(characterString, textRunProperties)
		{
			// The rich text data travels with the run so hit testing on drawn characters can find
			// which hyperlink was hit.
			m_data = richTextData;
		}
		#endregion

		#region interface
		/// <summary>
		/// Gets the RichTextData.
		/// </summary>
		public RichTextData RichTextData
		{
			get
			{
				return m_data;
			}
		}
		#endregion

		#region fields
		private readonly RichTextData m_data;
		#endregion
	}
}
