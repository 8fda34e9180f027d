using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Provides methods for extracting formatting properties from FrameworkElements.
	/// </summary>
	public static class FrameworkElementUtility
	{
		/// <summary>
		/// Retrieves the paragraph formatting from the specified element.
		/// </summary>
		public static StandardTextParagraphProperties GetTextParagraphProperties(FrameworkElement element)
		{
			// The properties are frozen as read-only so the formatter sees a fixed snapshot of the
			// element's values.
			return new StandardTextParagraphProperties
			{
				DefaultTextRunProperties = GetTextRunProperties(element),
				FlowDirection = element.FlowDirection,
				LineHeight = TextBlock.GetLineHeight(element),
				IsReadOnly = true,
			};
		}

		/// <summary>
		/// Retrieves the key text-run formatting (such as text, color, font) from the specified element.
		/// </summary>
		/// <param name="element">The element which has text.</param>
		/// <returns>Parameters for the TextFormatter.FormatLine method</returns>
		public static StandardTextRunProperties GetTextRunProperties(FrameworkElement element)
		{
			return new StandardTextRunProperties
			{
				CultureInfo = element.Language.GetSpecificCulture(),
				FontRenderingEmSize = TextElement.GetFontSize(element),
				ForegroundBrush = TextElement.GetForeground(element),
				Typeface = new Typeface(TextElement.GetFontFamily(element), TextElement.GetFontStyle(element), TextElement.GetFontWeight(element), TextElement.GetFontStretch(element)),
				TypographyProperties = new StandardTextRunTypographyProperties
				{
					Capitals = Typography.GetCapitals(element),
					NumeralStyle = Typography.GetNumeralStyle(element),
					IsReadOnly = true
				},
				IsReadOnly = true
			};
		}
	}
}
