using JetBrains.Annotations;
using Sytato.DataTypes.Date;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
	/// <summary>
	/// Describes the years when a biblical entity was born and died.
	/// </summary>
	public sealed class BiblicalEntityLifespan
	{
		private readonly DateReference m_birthDate;
		private readonly DateReference m_deathDate;

		/// <summary>
		/// A reference to the biblical entity's date of birth, or <see langword="null"/> if unknown.
		/// </summary>
		[CanBeNull] public DateReference BirthDate { get { return m_birthDate; } }

		/// <summary>
		/// A reference to the biblical entity's date of death, or <see langword="null"/> if unknown.
		/// </summary>
		[CanBeNull] public DateReference DeathDate { get { return m_deathDate; } }

		/// <summary>
		/// Either date or both may be null, and no ordering between birth and death is checked
		/// here. Callers must handle a death date without a birth date, and the reverse.
		/// </summary>
		internal BiblicalEntityLifespan([CanBeNull] DateReference birthDate, [CanBeNull] DateReference deathDate)
		{
			m_birthDate = birthDate;
			m_deathDate = deathDate;
		}
	}
}
