using System;
using JetBrains.Annotations;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
	/// <summary>
	/// A "see also" reference for a biblical entity.
	/// </summary>
	public sealed class BiblicalEntitySeeAlso
	{
		private readonly BibleKnowledgebaseReference m_seeAlsoEntityId;
		private readonly BiblicalEntitySeeAlsoRelation m_relation;

		/// <summary>
		/// The ID of the biblical entity for the "see also" reference.
		/// </summary>
		[NotNull] public BibleKnowledgebaseReference SeeAlsoEntityId { get { return m_seeAlsoEntityId; } }

		/// <summary>
		/// The kind of "see also" link to the entity named by SeeAlsoEntityId.
		/// </summary>
		public BiblicalEntitySeeAlsoRelation Relation { get { return m_relation; } }

		/// <summary>
		/// Only the ID is validated. The relation enum value is stored as given, so an undefined
		/// value of BiblicalEntitySeeAlsoRelation is not rejected here.
		/// </summary>
		internal BiblicalEntitySeeAlso([NotNull] BibleKnowledgebaseReference seeAlsoEntityId, BiblicalEntitySeeAlsoRelation relation)
		{
			if(seeAlsoEntityId == null) throw new ArgumentNullException("seeAlsoEntityId");

			m_seeAlsoEntityId = seeAlsoEntityId;
			m_relation = relation;
		}
	}
}
