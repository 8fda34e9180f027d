using System.Xml.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Draws lines (a border, underline, strike-through or margin line) around the marked text:
	/// <c>&lt;BorderResourceMarkup style="Dash" lines="Bottom" width="1" color="…" corner-radius="0" count="1"/&gt;</c>.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class BorderResourceMarkup : ResourceMarkup
	{
		public BorderResourceMarkup()
		{
			m_style = BorderStyle.Normal;
			m_fWidth = 1;
			m_color = Color32.FromArgb(255, 0, 0, 0);
			m_nLineCount = 1;
		}

		public BorderResourceMarkup(BorderProperties properties)
		{
			m_style = properties.BorderStyle;
			m_options = properties.LineOptions;
			m_fWidth = properties.BorderWidth;
			m_color = properties.Color;
			m_fCornerRadius = properties.CornerRadius;
			m_nLineCount = properties.LineCount;
		}

		public BorderProperties BorderProperties
		{
			get { return new BorderProperties(m_style, m_options, m_fWidth, m_color, m_fCornerRadius, m_nLineCount); }
		}

		public BorderStyle BorderStyle
		{
			get { return m_style; }
			set { VerifyNotReadOnly(); m_style = value; }
		}

		public LineOptions LineOptions
		{
			get { return m_options; }
			set { VerifyNotReadOnly(); m_options = value; }
		}

		public double BorderWidth
		{
			get { return m_fWidth; }
			set { VerifyNotReadOnly(); m_fWidth = value; }
		}

		public Color32 Color
		{
			get { return m_color; }
			set { VerifyNotReadOnly(); m_color = value; }
		}

		public double CornerRadius
		{
			get { return m_fCornerRadius; }
			set { VerifyNotReadOnly(); m_fCornerRadius = value; }
		}

		public int LineCount
		{
			get { return m_nLineCount; }
			set { VerifyNotReadOnly(); m_nLineCount = value; }
		}

		protected internal override XElement SaveCore()
		{
			return new XElement("BorderResourceMarkup",
				new XAttribute(c_strStyle, m_style),
				new XAttribute(c_strLines, m_options),
				new XAttribute(c_strWidth, m_fWidth),
				new XAttribute(c_strColor, m_color.ToArgb()),
				new XAttribute(c_strCornerRadius, m_fCornerRadius),
				new XAttribute(c_strCount, m_nLineCount));
		}

		protected override void Load(XElement xElement)
		{
			m_style = EnumUtility.Parse<BorderStyle>((string) xElement.Attribute(c_strStyle));
			m_options = EnumUtility.Parse<LineOptions>((string) xElement.Attribute(c_strLines));
			m_fWidth = (double?) xElement.Attribute(c_strWidth) ?? 1;
			m_color = Color32.FromArgb((int?) xElement.Attribute(c_strColor) ?? 0);
			m_fCornerRadius = (double?) xElement.Attribute(c_strCornerRadius) ?? 0;
			m_nLineCount = (int?) xElement.Attribute(c_strCount) ?? 1;
		}

		protected override ResourceMarkup CloneCore()
		{
			return new BorderResourceMarkup(BorderProperties);
		}

		const string c_strStyle = "style";
		const string c_strLines = "lines";
		const string c_strWidth = "width";
		const string c_strColor = "color";
		const string c_strCornerRadius = "corner-radius";
		const string c_strCount = "count";

		BorderStyle m_style;
		LineOptions m_options;
		double m_fWidth;
		Color32 m_color;
		double m_fCornerRadius;
		int m_nLineCount;
	}
}
