/*
 * Holds one unit of rich text content in one of two shapes: a data type reference with a tag, or a
 * piece of text in a language. Each internal constructor fills one shape and leaves the other's
 * fields at their defaults, and both shapes share an optional list of field names. ToString
 * renders whichever shape is present.
 */
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.RichText
{
	public sealed class RichTextContentUnitReference
	{
		public DataTypeReference Reference
		{
			get { return m_reference; }
		}
		public string Text
		{
			get { return m_strText; }
		}
		public string Tag
		{
			get { return m_referenceTag; }
		}
		public LanguageName Language
		{
			get { return m_language; }
		}
		public ReadOnlyCollection<string> Fields
		{
			get { return m_listFields; }
		}
		/// <summary>
		/// The reference shape wins when Reference is set, giving "alias: rendered value (a; b)".
		/// Otherwise the result is "Language: Text (a; b)", or the base type name when there is no
		/// text either.
		/// </summary>
		public override string ToString()
		{
			// A null or empty field list adds nothing, so no empty parentheses appear.
			string strFields = m_listFields == null || m_listFields.Count == 0 ? string.Empty :
				" (" + StringUtility.Join(m_listFields, "; ") + ")";

			if (Reference != null)
				return m_reference.DataType.CurrentCultureFormatInfo.PrimaryAlias + ": " + DataTypeUtility.RenderCurrentCulture(m_reference, DataTypeRenderStyle.FullBare) + strFields;

			return Text == null ? base.ToString() : Language + ": " + Text + strFields;
		}

		/// <summary>
		/// In the reference shape, Text stays null and Language keeps its default value.
		/// </summary>
		internal RichTextContentUnitReference(DataTypeReference reference, string referenceTag, ReadOnlyCollection<string> listFields)
		{
			m_reference = reference;
			m_referenceTag = referenceTag;
			m_listFields = listFields;
		}
		internal RichTextContentUnitReference(string strText, LanguageName language, ReadOnlyCollection<string> listFields)
		{
			m_strText = strText;
			m_language = language;
			m_listFields = listFields;
		}

		readonly DataTypeReference m_reference;
		readonly ReadOnlyCollection<string> m_listFields;
		readonly string m_strText;
		readonly string m_referenceTag;
		readonly LanguageName m_language;
	}
}
