using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using Sytato.RichText;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// This default implementation of IRichTextFormattingProvider performs no processing as part of
	/// the TextFormatting operation.
	/// </summary>
	public class DefaultRichTextFormattingProvider : IRichTextFormattingProvider
	{
		/// <summary>
		/// Gets the hyperlink text run properties. The returned properties are used to draw a hyperlink.
		/// </summary>
		/// <param name="data">Provides data for hyperlink.</param>
		/// <param name="properties">The default property values.</param>
		public virtual StandardTextRunProperties GetHyperlinkProperties(RichTextData data, StandardTextRunProperties properties)
		{
			// Do nothing...
			return properties;
		}
	}
}
