/*
 * Immutable tag that links a data type reference to a range of text in a resource, with an
 * optional tag id. Both constructors reject a null reference or range. The two-argument
 * constructor leaves the id null.
 */
using System;

using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.UserReferenceTags
{
	public sealed class UserReferenceTag
	{
		private readonly string m_tagId;
		private readonly DataTypeReference m_reference;
		private readonly ResourceTextRange m_textRange;

		public UserReferenceTag(DataTypeReference reference, ResourceTextRange textRange)
			: this(null, reference, textRange)
		{ }

		public UserReferenceTag(string tagId, DataTypeReference reference, ResourceTextRange textRange)
		{
			if (reference == null) throw new ArgumentNullException("reference");
			if (textRange == null) throw new ArgumentNullException("textRange");

			// tagId is stored without any check, so TagId may be null or empty.
			m_tagId = tagId;
			m_reference = reference;
			m_textRange = textRange;
		}

		public string TagId { get { return m_tagId; } }
		public DataTypes.DataTypeReference Reference { get { return m_reference; } }
		public ResourceTextRange TextRange { get { return m_textRange; } }
	}
}
