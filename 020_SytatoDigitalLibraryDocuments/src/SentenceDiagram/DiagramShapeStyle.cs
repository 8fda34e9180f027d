using System;
using System.Windows.Media;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
	using TextAlignment = System.Windows.TextAlignment;

	/// <summary>
	/// The style of one shape: every value set (the built-in default under the shape's own values). Setting
	/// a value tells the shape, which redraws.
	/// </summary>
	public sealed class DiagramShapeStyle
	{
		internal DiagramShapeStyle(DiagramShapeStyleData data, Action fnStyleChanged)
		{
			m_data = DiagramShapeStyleData.Default;
			if (data != null)
				m_data.Apply(data);
			m_fnStyleChanged = fnStyleChanged;
		}

		public LineEndCapKind LineEndCap { get { return m_data.LineEndCap.Value; } set { m_data.LineEndCap = value; OnChanged(); } }
		public Color32 LineStroke { get { return m_data.LineStroke.Value; } set { m_data.LineStroke = value; OnChanged(); } }
		public LineStyleKind LineStyle { get { return m_data.LineStyle.Value; } set { m_data.LineStyle = value; OnChanged(); } }
		public double LineWeight { get { return m_data.LineWeight.Value; } set { m_data.LineWeight = value; OnChanged(); } }
		public TextAlignment TextAlignment { get { return m_data.TextAlignment.Value; } set { m_data.TextAlignment = value; OnChanged(); } }
		public FontFamilyInfo TextPrimaryFontInfo { get { return m_data.TextPrimaryFontInfo; } set { m_data.TextPrimaryFontInfo = value; OnChanged(); } }
		public FontFamilyInfo TextAlternateFontInfo { get { return m_data.TextAlternateFontInfo; } set { m_data.TextAlternateFontInfo = value; OnChanged(); } }
		public bool TextBold { get { return m_data.TextBold.Value; } set { m_data.TextBold = value; OnChanged(); } }
		public Color32 TextForeground { get { return m_data.TextForeground.Value; } set { m_data.TextForeground = value; OnChanged(); } }
		public bool TextItalic { get { return m_data.TextItalic.Value; } set { m_data.TextItalic = value; OnChanged(); } }
		public double TextSize { get { return m_data.TextSize.Value; } set { m_data.TextSize = value; OnChanged(); } }
		public bool TextUnderline { get { return m_data.TextUnderline.Value; } set { m_data.TextUnderline = value; OnChanged(); } }

		/// <summary>
		/// The WPF brush of the text colour.
		/// </summary>
		public SolidColorBrush TextForegroundBrush { get { return SolidColorBrushSource.Instance.GetSolidColorBrush(TextForeground); } }

		public System.Windows.FontStyle TextFontStyle { get { return TextItalic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal; } }

		public System.Windows.FontWeight TextFontWeight { get { return TextBold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal; } }

		/// <summary>
		/// Sets the non-null values of the data.
		/// </summary>
		public void Apply(DiagramShapeStyleData data)
		{
			m_data.Apply(data);
			OnChanged();
		}

		/// <summary>
		/// A copy of the values.
		/// </summary>
		public DiagramShapeStyleData ToData()
		{
			return m_data.Clone();
		}

		void OnChanged()
		{
			m_fnStyleChanged?.Invoke();
		}

		readonly DiagramShapeStyleData m_data;
		readonly Action m_fnStyleChanged;
	}

	/// <summary>
	/// The bold, italic and underline flags of the old format's word style (bits 1, 2 and 4).
	/// </summary>
	internal sealed class WordStyleConverter
	{
		public WordStyleConverter(int nWordStyle)
		{
			TextBold = (nWordStyle & 1) != 0;
			TextItalic = (nWordStyle & 2) != 0;
			TextUnderline = (nWordStyle & 4) != 0;
		}

		public bool TextBold { get; }
		public bool TextItalic { get; }
		public bool TextUnderline { get; }
	}

	/// <summary>
	/// Finds installed fonts (WPF).
	/// </summary>
	internal static class FontFamilyUtility
	{
		/// <summary>
		/// The installed font family with the given name, or null.
		/// </summary>
		public static FontFamily FindSystemFontByTitle(string strTitle)
		{
			foreach (FontFamily family in System.Windows.Media.Fonts.SystemFontFamilies)
			{
				if (family.Source == strTitle)
					return family;
				foreach (string strName in family.FamilyNames.Values)
				{
					if (strName == strTitle)
						return family;
				}
			}
			return null;
		}
	}
}
