using System;
using JetBrains.Annotations;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
	/// <summary>
	/// A result entry of <see cref="BibleKnowledgebaseIndex.SearchBiblicalEntitiesByText()"/>.
	/// </summary>
	public sealed class BiblicalEntityTextSearchResult
	{
		private readonly BiblicalEntity m_entity;
		private readonly string m_matchedText;

		/// <summary>
		/// Gets the matched biblical entity.
		/// </summary>
		[NotNull] public BiblicalEntity Entity { get { return m_entity; } }

		/// <summary>
		/// Gets the text that actually matched the query.
		/// </summary>
		[NotNull] public string MatchedText { get { return m_matchedText; } }

		internal BiblicalEntityTextSearchResult(
			[NotNull] BiblicalEntity entity,
			[NotNull] string matchedText)
		{
			if(entity == null) throw new ArgumentNullException("entity");
			if(matchedText == null) throw new ArgumentNullException("matchedText");
			// Unlike the other string fields in these records, an empty match is rejected here as
			// well as null. A result therefore always carries at least one matched character.
			if(matchedText.Length == 0) throw new ArgumentException("matchedText must not be empty");

			m_entity = entity;
			m_matchedText = matchedText;
		}
	}
}
