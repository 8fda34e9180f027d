using System;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
	/// <summary>
	/// Describes a particular <see cref="BiblicalMeasureInfo"/>'s unit equivalence.
	/// </summary>
	public sealed class BiblicalMeasureUnitEquivalence
	{
		private readonly string m_unitAbbreviation;
		private readonly double m_minimumValue;
		private readonly double m_maximumValue;
		private readonly BiblicalMeasureUnitEquivalence m_alternate;

		/// <summary>
		/// The unit abbreviation of the equivalence, e.g., <c>"in"</c>.
		/// </summary>
		[NotNull] public string UnitAbbreviation { get { return m_unitAbbreviation; } }

		/// <summary>
		/// The minimum numeric value of the equivalence, or equivalent to <see cref="MaximumValue"/> if both are equal.
		/// </summary>
		/// <example>For a measurement such as <c>18.0 in</c>, the value would be just <c>18.0</c>.</example>
		/// <example>For a measurement such as <c>18-22 in</c>, the value would be <c>18.0</c> and <see cref="MaximumValue"/> would be <c>22.0</c>.</example>
		public double MinimumValue { get { return m_minimumValue; } }

		/// <summary>
		/// The maximum numeric value of the equivalence, or equivalent to <see cref="MinimumValue"/> if both are equal.
		/// </summary>
		/// <example>For a measurement such as <c>25.0 in</c>, the value would be just <c>25.0</c>.</example>
		/// <example>For a measurement such as <c>22-25 in</c>, the value would be <c>25.0</c> and <see cref="MinimumValue"/> would be <c>22.0</c>.</example>
		public double MaximumValue { get { return m_maximumValue; } }

		/// <summary>
		/// The alternate unit equivalence, if there is any, e.g., <c>18 in (or 2 ft)</c>.
		/// </summary>
		[CanBeNull] public BiblicalMeasureUnitEquivalence Alternate { get { return m_alternate; } }

		[JsonConstructor]
		internal BiblicalMeasureUnitEquivalence(
			[NotNull] string unitAbbreviation,
			double minimumValue,
			double maximumValue,
			[CanBeNull] BiblicalMeasureUnitEquivalence alternate)
		{
			if(unitAbbreviation == null) throw new ArgumentNullException("unitAbbreviation");
			// This limits alternates to a single level: 18 in may have the alternate 2 ft, but
			// that 2 ft may not have its own alternate. Because the object is immutable and the
			// check happens at construction time, no chain or cycle can form. Readers can show the
			// alternate without recursion.
			if(alternate != null && alternate.m_alternate != null) throw new ArgumentException("alternate cannot have its own Alternate; only one alternate is allowed");

			m_unitAbbreviation = unitAbbreviation;
			// The minimum and maximum are not checked against each other, for sign, or for NaN. A
			// single value is stored with both fields equal, for example 18.0 and 18.0.
			m_minimumValue = minimumValue;
			m_maximumValue = maximumValue;
			m_alternate = alternate;
		}
	}
}
