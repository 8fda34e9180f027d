using System;

namespace Sytato.DataTypes
{
	/// <summary>
	/// A reference rendered into text.
	/// </summary>
	[Serializable()]
	[Sytato.Utility.ObjectiveCVisibleAttribute]
	public sealed class RenderedReference
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="reference">The rendered data type reference.</param>
		/// <param name="strTextBefore">The text before the reference.</param>
		/// <param name="strText">The reference's rendered text.</param>
		/// <param name="strTextAfter">The text after the reference.</param>
		public RenderedReference(DataTypeReference reference, string strTextBefore, string strText, string strTextAfter)
		{
			m_reference = reference;
			// Null text becomes the empty string, so ToString never has to handle null and each
			// part is safe to concatenate.
			m_strTextBefore = (strTextBefore != null ? strTextBefore : string.Empty);
			m_strText = (strText != null ? strText : string.Empty);
			m_strTextAfter = (strTextAfter != null ? strTextAfter : string.Empty);
		}

		/// <summary>
		/// Creates a string that represents the object.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			// For example, before "(", text "John 3:16" and after ")" give "(John 3:16)".
			return m_strTextBefore + m_strText + m_strTextAfter;
		}

		/// <summary>
		/// The reference is stored without a null check and is not used by ToString.
		/// </summary>
		private readonly DataTypeReference m_reference;
		private readonly string m_strTextBefore;
		private readonly string m_strText;
		private readonly string m_strTextAfter;
	}
}
