using System;
using JetBrains.Annotations;
using Sytato.Utility;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
	/// <summary>
	/// Describes a particular <see cref="BiblicalEntity"/>'s measurements.
	/// </summary>
	/// <seealso cref="BibleKnowledgebaseIndex.GetMeasureInfo{T}"/>
	/// <seealso cref="BibleKnowledgebaseIndex.TryGetMeasureInfo{T}"/>
	public sealed class BiblicalMeasureInfo
	{
		private readonly string m_singularTitle;
		private readonly string m_pluralTitle;
		private readonly BiblicalMeasureUnitEquivalence m_unitEquivalence;
		private readonly BiblicalMeasureCurrencyEquivalence m_currencyEquivalence;
		private readonly ReadOnlyCollection<BiblicalMeasureMaterialCurrencyEquivalence> m_materialCurrencyEquivalences;
		private readonly ReadOnlyCollection<BiblicalMeasureRelativeEquivalence> m_relativeEquivalences;

		/// <summary>
		/// The singular title of the measurement, e.g., <c>"cubit"</c>.
		/// </summary>
		[NotNull] public string SingularTitle { get { return m_singularTitle; } }

		/// <summary>
		/// The plural title of the measurement, e.g., <c>"cubits"</c>.
		/// </summary>
		[NotNull] public string PluralTitle { get { return m_pluralTitle; } }

		/// <summary>
		/// The unit equivalence of the measurement.
		/// 
		/// <para>If <see langword="null"/>, the measurement is uncertain.</para>
		/// </summary>
		[CanBeNull] public BiblicalMeasureUnitEquivalence UnitEquivalence { get { return m_unitEquivalence; } }

		/// <summary>
		/// The currency equivalence of the measurement.
		/// 
		/// <para>If <see langword="null"/>, the measurement is uncertain.</para>
		/// </summary>
		[CanBeNull] public BiblicalMeasureCurrencyEquivalence CurrencyEquivalence { get { return m_currencyEquivalence; } }

		/// <summary>
		/// Material currency equivalences of the measurement.
		/// </summary>
		[NotNull] public ReadOnlyCollection<BiblicalMeasureMaterialCurrencyEquivalence> MaterialCurrencyEquivalences { get { return m_materialCurrencyEquivalences; } }

		/// <summary>
		/// Relative equivalences of the measurement.
		/// </summary>
		[NotNull] public ReadOnlyCollection<BiblicalMeasureRelativeEquivalence> RelativeEquivalences { get { return m_relativeEquivalences; } }

		/// <summary>
		/// Newtonsoft.Json builds instances through this internal constructor. Parameter names must
		/// keep matching the JSON property names, or those values silently arrive as null or zero.
		/// </summary>
		[JsonConstructor]
		internal BiblicalMeasureInfo(
			[NotNull] string singularTitle,
			[NotNull] string pluralTitle,
			BiblicalMeasureUnitEquivalence unitEquivalence,
			BiblicalMeasureCurrencyEquivalence currencyEquivalence,
			System.Collections.Generic.IEnumerable<BiblicalMeasureMaterialCurrencyEquivalence> materialCurrencyEquivalences,
			System.Collections.Generic.IEnumerable<BiblicalMeasureRelativeEquivalence> relativeEquivalences)
		{
			// Only the titles are required. Every other argument may be missing from the data.
			if(singularTitle == null) throw new ArgumentNullException("singularTitle");
			if(pluralTitle == null) throw new ArgumentNullException("pluralTitle");

			m_singularTitle = singularTitle;
			m_pluralTitle = pluralTitle;
			// Both equivalences are stored as given and may be null. The property documentation
			// treats null as an uncertain measurement, not as an error.
			m_unitEquivalence = unitEquivalence;
			m_currencyEquivalence = currencyEquivalence;
			// A missing JSON array or a null argument becomes an empty read-only collection. This
			// is why the two collection properties can be marked NotNull while the constructor
			// parameters are not. Consumers never need a null check on them and can iterate
			// directly.
			m_materialCurrencyEquivalences = EnumerableUtility.ToReadOnlyCollection(EnumerableUtility.EmptyIfNull(materialCurrencyEquivalences));
			m_relativeEquivalences = EnumerableUtility.ToReadOnlyCollection(EnumerableUtility.EmptyIfNull(relativeEquivalences));
		}
	}
}
