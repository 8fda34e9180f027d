/*
 * Immutable record of one ConceptResources row: a resource Id, a position within that resource and
 * a headword. The constructor rejects null for any of the three, so every property returns a
 * non-null string. Concept builds one per row when it loads its resources.
 */
using System;

namespace Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary
{
	public sealed class DictionaryReference
	{
		internal DictionaryReference(string strResourceId, string strResourcePosition, string strHeadword)
		{
			if (strResourceId == null)
				throw new ArgumentNullException("strResourceId");
			if (strResourcePosition == null)
				throw new ArgumentNullException("strResourcePosition");
			if (strHeadword == null)
				throw new ArgumentNullException("strHeadword");

			m_strResourceId = strResourceId;
			m_strResourcePosition = strResourcePosition;
			m_strHeadword = strHeadword;
		}

		public string ResourceId
		{
			get { return m_strResourceId; }
		}

		public string ResourcePosition
		{
			get { return m_strResourcePosition; }
		}

		public string Headword
		{
			get { return m_strHeadword; }
		}

		private readonly string m_strResourceId;
		private readonly string m_strResourcePosition;
		private readonly string m_strHeadword;
	}
}
