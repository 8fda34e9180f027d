using System;
using Sytato.Utility;

namespace Sytato.DataTypes
{
	/// <summary>
	/// Represents a recognized reference inside a body of text, a reference, and HTML rendered in place of the
	/// recognized reference.
	/// </summary>
	[Serializable]
	[ObjectiveCVisible]
	public sealed class RenderedReference
	{
		/// <summary>
		/// Null text parts become empty strings, so ToString never meets null. The reference is
		/// stored as given.
		/// </summary>
		public RenderedReference( DataTypeReference reference, String strTextBefore, String strText, String strTextAfter )
		{
			m_reference = reference;
			m_strTextBefore = strTextBefore ?? String.Empty;
			m_strText = strText ?? String.Empty;
			m_strTextAfter = strTextAfter ?? String.Empty;
		} // RenderedReference

		public DataTypeReference Reference { get { return m_reference; } }

		public String TextBefore { get { return m_strTextBefore; } }

		public String Text { get { return m_strText; } }

		public String TextAfter { get { return m_strTextAfter; } }

		/// <summary>
		/// Rebuilds the rendered text in order: text before, the text itself, text after.
		/// </summary>
		public override String ToString( )
		{
			return TextBefore + Text + TextAfter;
		} // ToString()

		readonly DataTypeReference m_reference;

		readonly String m_strTextBefore;

		readonly String m_strText;

		readonly String m_strTextAfter;
	} // class RenderedReference
} // namespace Sytato.DataTypes
