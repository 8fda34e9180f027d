using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
	/// <summary>
	/// An arbitrary relationship of a biblical entity.
	/// </summary>
	public sealed class BiblicalEntityRelationship
	{
		private readonly BibleKnowledgebaseReference m_relatedEntityId;
		private readonly ReadOnlyCollection<BibleReference> m_supportingReferences;

		/// <summary>
		/// The ID of entity that this entity is related to.
		/// </summary>
		[NotNull] public BibleKnowledgebaseReference RelatedEntityId { get { return m_relatedEntityId; } }

		/// <summary>
		/// The Bible text references supporting the relationship.
		/// </summary>
		[NotNull] public ReadOnlyCollection<BibleReference> SupportingReferences { get { return m_supportingReferences; } }

		internal BiblicalEntityRelationship(
			[NotNull] BibleKnowledgebaseReference relatedEntityId,
			[NotNull] IEnumerable<BibleReference> supportingReferences)
		{
			if(relatedEntityId == null) throw new ArgumentNullException("relatedEntityId");
			if(supportingReferences == null) throw new ArgumentNullException("supportingReferences");

			// Only the related entity's ID is stored, not the entity itself. Callers resolve it
			// separately, so the target may not be loaded when this object is read.
			m_relatedEntityId = relatedEntityId;
			// The supporting references are copied into a read-only collection, which fixes them
			// for the lifetime of this relationship. An empty sequence passes the null check, so a
			// relationship may have no supporting references.
			m_supportingReferences = supportingReferences.ToReadOnlyCollection();
		}
	}
}
