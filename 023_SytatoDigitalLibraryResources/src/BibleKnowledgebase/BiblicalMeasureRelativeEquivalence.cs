using System;
using JetBrains.Annotations;
using Sytato.DataTypes.Specific;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
	/// <summary>
	/// Defines how many of one measure would equal a smaller number of another.
	/// </summary>
	public sealed class BiblicalMeasureRelativeEquivalence
	{
		private readonly BibleKnowledgebaseReference m_measureId;
		private readonly string m_measureTitle;
		private readonly int m_numerator;
		private readonly int m_denominator;

		/// <summary>
		/// The equivalent measure.
		/// </summary>
		[NotNull] public BibleKnowledgebaseReference MeasureId { get { return m_measureId; } }

		/// <summary>
		/// The title of the equivalent measure.
		/// </summary>
		[NotNull] public string MeasureTitle { get { return m_measureTitle; } }

		/// <summary>
		/// The numerator to equate with <see cref="Denominator"/>.
		/// 
		/// <para>For example, equating <c>2 lepta == 1 quadrant</c>, <see cref="Numerator"/> would be <c>2</c>.</para>
		/// </summary>
		public int Numerator { get { return m_numerator; } }

		/// <summary>
		/// The denominator to equate with <see cref="Numerator"/>.
		/// 
		/// <para>For example, equating <c>2 lepta == 1 quadrant</c>, <see cref="Denominator"/> would be <c>1</c>.</para>
		/// </summary>
		public int Denominator { get { return m_denominator; } }

		[JsonConstructor]
		internal BiblicalMeasureRelativeEquivalence(
			[NotNull] BibleKnowledgebaseReference measureId,
			[NotNull] string measureTitle,
			int numerator,
			int denominator)
		{
			if(measureId == null) throw new ArgumentNullException("measureId");
			if(measureTitle == null) throw new ArgumentNullException("measureTitle");

			// Both terms must be positive, so the ratio is never zero, never negative, and never
			// divides by zero. For example, numerator 2 and denominator 1 mean 2 lepta equal 1
			// quadrant. One unit of this measure is then 1/2 of the other unit. Converting
			// multiplies by Denominator/Numerator, and multiplying before dividing avoids losing
			// precision in integer arithmetic.
			if(numerator <= 0) throw new ArgumentOutOfRangeException("numerator", numerator, "must be greater than zero");
			if(denominator <= 0) throw new ArgumentOutOfRangeException("denominator", denominator, "must be greater than zero");

			m_measureId = measureId;
			m_measureTitle = measureTitle;
			m_numerator = numerator;
			m_denominator = denominator;
		}
	}
}
