using System;
using JetBrains.Annotations;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
	/// <summary>
	/// A relation to another <see cref="BiblicalEntity"/>.
	/// </summary>
	public sealed class BiblicalEntityRelative
	{
		private readonly BiblicalEntity m_relative;
		private readonly string m_relativePreferredName;
		private readonly string m_relationTitle;
		private readonly BiblicalEntityRelativeRelation m_relation;

		/// <summary>
		/// The relative biblical entity.
		/// </summary>
		[NotNull] public BiblicalEntity Relative { get { return m_relative; } }

		/// <summary>
		/// The name of the relative biblical entity.
		/// </summary>
		[CanBeNull] public string RelativePreferredName { get { return m_relativePreferredName; } }

		/// <summary>
		/// The title of the relationship between this entity and <see cref="Relative"/>, e.g., <c>"daughter of"</c>.
		/// </summary>
		[NotNull] public string RelationTitle { get { return m_relationTitle; } }

		/// <summary>
		/// The type of the <see cref="Relation"/>.
		/// </summary>
		public BiblicalEntityRelativeRelation Relation { get { return m_relation; } }

		internal BiblicalEntityRelative(
			[NotNull] BiblicalEntity relative,
			[CanBeNull] string relativePreferredName,
			[NotNull] string relationTitle,
			BiblicalEntityRelativeRelation relation)
		{
			if(relative == null) throw new ArgumentNullException("relative");
			// The relation title must not be null but may be empty. The Relation value is not
			// validated against the title, so the two can disagree.
			if(relationTitle == null) throw new ArgumentNullException("relationTitle");

			m_relative = relative;
			// The preferred name may be null even though Relative is required. Display code must
			// fall back to something else when no name is given.
			m_relativePreferredName = relativePreferredName;
			m_relationTitle = relationTitle;
			m_relation = relation;
		}
	}
}
