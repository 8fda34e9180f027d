/*
 * Holds optional font overrides for marked text and turns them into and out of XML. Each setter
 * calls VerifyNotReadOnly before storing. SaveCore writes an attribute only for each property that
 * is set, and Load reads them back, so an absent attribute means null. CloneCore copies all eight
 * fields into a new instance. The colour goes to XML as its ARGB integer.
 */
using System.Xml.Linq;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Changes the font of the marked text; only the properties that are set apply:
	/// <c>&lt;FontPropertiesResourceMarkup font-family="…" font-weight="Bold" …/&gt;</c>.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class FontPropertiesResourceMarkup : ResourceMarkup
	{
		public string FontFamily { get { return m_strFontFamily; } set { VerifyNotReadOnly(); m_strFontFamily = value; } }

		public bool? FontItalic { get { return m_bFontItalic; } set { VerifyNotReadOnly(); m_bFontItalic = value; } }

		public RichTextFontWeight? FontWeight { get { return m_fontWeight; } set { VerifyNotReadOnly(); m_fontWeight = value; } }

		public RichTextFontVariant? FontVariant { get { return m_fontVariant; } set { VerifyNotReadOnly(); m_fontVariant = value; } }

		public RichTextFontCapitals? FontCapitals { get { return m_fontCapitals; } set { VerifyNotReadOnly(); m_fontCapitals = value; } }

		public Color32? FontColor { get { return m_fontColor; } set { VerifyNotReadOnly(); m_fontColor = value; } }

		/// <summary>
		/// The size as a percentage of the text's own size.
		/// </summary>
		public int? RelativeFontSize { get { return m_nRelativeFontSize; } set { VerifyNotReadOnly(); m_nRelativeFontSize = value; } }

		public double? FontSize { get { return m_fFontSize; } set { VerifyNotReadOnly(); m_fFontSize = value; } }

		/// <summary>
		/// Attribute yields null for an unset value, and XElement skips null content, so unset
		/// properties leave no attribute at all; enum values are written by name, as in
		/// font-weight="Bold".
		/// </summary>
		protected internal override XElement SaveCore()
		{
			return new XElement("FontPropertiesResourceMarkup",
				Attribute(c_strFontFamily, m_strFontFamily),
				Attribute(c_strFontItalic, m_bFontItalic),
				Attribute(c_strFontWeight, m_fontWeight),
				Attribute(c_strFontVariant, m_fontVariant),
				Attribute(c_strFontCapitals, m_fontCapitals),
				Attribute(c_strFontColor, m_fontColor.HasValue ? m_fontColor.Value.ToArgb() : (int?) null),
				Attribute(c_strRelativeFontSize, m_nRelativeFontSize),
				Attribute(c_strFontSize, m_fFontSize));
		}

		/// <summary>
		/// Every field is overwritten, so any property whose attribute is missing is cleared to
		/// null rather than kept from before.
		/// </summary>
		protected override void Load(XElement xElement)
		{
			m_strFontFamily = (string) xElement.Attribute(c_strFontFamily);
			m_bFontItalic = (bool?) xElement.Attribute(c_strFontItalic);
			m_fontWeight = ParseEnum<RichTextFontWeight>(xElement, c_strFontWeight);
			m_fontVariant = ParseEnum<RichTextFontVariant>(xElement, c_strFontVariant);
			m_fontCapitals = ParseEnum<RichTextFontCapitals>(xElement, c_strFontCapitals);
			// The colour is read as the ARGB integer SaveCore wrote and rebuilt with
			// Color32.FromArgb; no attribute gives a null colour.
			int? nColor = (int?) xElement.Attribute(c_strFontColor);
			m_fontColor = nColor.HasValue ? Color32.FromArgb(nColor.Value) : (Color32?) null;
			m_nRelativeFontSize = (int?) xElement.Attribute(c_strRelativeFontSize);
			m_fFontSize = (double?) xElement.Attribute(c_strFontSize);
		}

		/// <summary>
		/// The object initializer can set the private fields directly because it runs inside the
		/// class, which skips the VerifyNotReadOnly check in the setters.
		/// </summary>
		protected override ResourceMarkup CloneCore()
		{
			return new FontPropertiesResourceMarkup
			{
				m_strFontFamily = m_strFontFamily, m_bFontItalic = m_bFontItalic, m_fontWeight = m_fontWeight, m_fontVariant = m_fontVariant,
				m_fontCapitals = m_fontCapitals, m_fontColor = m_fontColor, m_nRelativeFontSize = m_nRelativeFontSize, m_fFontSize = m_fFontSize,
			};
		}

		/// <summary>
		/// A null nullable boxes to null, so this one check covers every unset property type.
		/// </summary>
		private static XAttribute Attribute(string strName, object value)
		{
			return value == null ? null : new XAttribute(strName, value);
		}

		/// <summary>
		/// A missing attribute gives null; a present one is handed to EnumUtility.Parse as the name
		/// SaveCore wrote.
		/// </summary>
		private static T? ParseEnum<T>(XElement xElement, string strName) where T : struct
		{
			string str = (string) xElement.Attribute(strName);
			return str == null ? (T?) null : EnumUtility.Parse<T>(str);
		}

		const string c_strFontFamily = "font-family";
		const string c_strFontItalic = "font-italic";
		const string c_strFontWeight = "font-weight";
		const string c_strFontVariant = "font-variant";
		const string c_strFontCapitals = "font-capitals";
		const string c_strFontColor = "font-color";
		const string c_strRelativeFontSize = "relative-font-size";
		const string c_strFontSize = "font-size";

		string m_strFontFamily;
		bool? m_bFontItalic;
		RichTextFontWeight? m_fontWeight;
		RichTextFontVariant? m_fontVariant;
		RichTextFontCapitals? m_fontCapitals;
		Color32? m_fontColor;
		int? m_nRelativeFontSize;
		double? m_fFontSize;
	}
}
