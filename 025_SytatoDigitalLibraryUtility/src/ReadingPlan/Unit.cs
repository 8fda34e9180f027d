using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes.Bible;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
	/// <summary>
	/// A schedulable piece of a block, identified by its index; its sections accumulate through
	/// AddSection.
	/// </summary>
	public class Unit
	{
		/// <summary>
		/// Constructs a Unit.
		/// </summary>
		/// <param name="nIndex">The index of the unit.</param>
		public Unit(int nIndex)
		{
			m_nIndex = nIndex;
			m_listSections = new List<Section>();
		}

		/// <summary>
		/// The index of the unit.
		/// </summary>
		public int Index
		{
			get
			{
				return m_nIndex;
			}
		}
		private readonly int m_nIndex;

		/// <summary>
		/// The sections in this unit.
		/// </summary>
		public ReadOnlyCollection<Section> Sections
		{
			get
			{
				// Each call returns a new read-only wrapper over the live list, so later
				// AddSection calls show up through it.
				return m_listSections.AsReadOnly();
			}
		}

		/// <summary>
		/// Adds a section into the unit.
		/// </summary>
		/// <param name="section">The section to add.</param>
		public void AddSection(Section section)
		{
			m_listSections.Add(section);
		}

		// Sections in this unit
		private readonly List<Section> m_listSections;
	}

	public class BibleUnit : Unit
	{
		/// <summary>
		/// Constructs a BibleUnit.
		/// </summary>
		/// <param name="nIndex">The index of the unit.</param>
		/// <param name="brReference">The bible reference.</param>
		public BibleUnit(int nIndex, BibleReference brReference) : base(nIndex)
		{
			m_brReference = brReference;
		}

		/// <summary>
		/// The reference contained within this unit.
		/// </summary>
		public BibleReference BibleReference
		{
			get
			{
				return m_brReference;
			}
		}

		private readonly BibleReference m_brReference;
	}
}
