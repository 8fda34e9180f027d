using System;
using JetBrains.Annotations;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
	/// <summary>
	/// A result entry of <see cref="BibleKnowledgebaseIndex.FastSearchBiblicalEntitiesReferencedByBiblicalEntity"/>.
	/// </summary>
	public sealed class BiblicalEntityReferenceSearchResult
	{
		private readonly BiblicalEntity m_entity;
		private readonly int m_occurrenceCount;

		/// <summary>
		/// Gets the matched biblical entity.
		/// </summary>
		[NotNull] public BiblicalEntity Entity { get { return m_entity; } }

		/// <summary>
		/// Gets the number of verses that the <see cref="Entity"/> occurs in.
		/// </summary>
		public int OccurrenceCount { get { return m_occurrenceCount; } }

		internal BiblicalEntityReferenceSearchResult(
			[NotNull] BiblicalEntity entity,
			int occurrenceCount)
		{
			// The entity is required because the result has no meaning without the matched entity.
			if(entity == null) throw new ArgumentNullException("entity");
			// A result must refer to at least one verse, so zero or negative counts are rejected.
			// Consumers can rely on OccurrenceCount being one or more.
			if(occurrenceCount < 1) throw new ArgumentOutOfRangeException("occurrenceCount", occurrenceCount, "occurrenceCount must at least 1");

			m_entity = entity;
			m_occurrenceCount = occurrenceCount;
		}
	}
}
