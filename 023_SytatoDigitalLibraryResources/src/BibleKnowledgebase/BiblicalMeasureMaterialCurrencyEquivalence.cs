using System;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
	/// <summary>
	/// An equivalence in currency for a particular material.
	/// </summary>
	public sealed class BiblicalMeasureMaterialCurrencyEquivalence
	{
		private readonly string m_materialTitle;
		private readonly BiblicalMeasureCurrencyEquivalence m_currencyEquivalence;

		/// <summary>
		/// The title of the material.
		/// </summary>
		[NotNull] public string MaterialTitle { get { return m_materialTitle; } }
		
		/// <summary>
		/// The currency equivalence of <see cref="MaterialTitle"/>.
		/// </summary>
		[NotNull] public BiblicalMeasureCurrencyEquivalence CurrencyEquivalence { get { return m_currencyEquivalence; } }

		[JsonConstructor]
		internal BiblicalMeasureMaterialCurrencyEquivalence(
			[NotNull] string materialTitle,
			[NotNull] BiblicalMeasureCurrencyEquivalence currencyEquivalence)
		{
			if(materialTitle == null) throw new ArgumentNullException("materialTitle");
			// Both fields are required. A material entry without its currency equivalence would
			// carry no value, so it is rejected instead of being stored as uncertain.
			if(currencyEquivalence == null) throw new ArgumentNullException("currencyEquivalence");

			m_materialTitle = materialTitle;
			m_currencyEquivalence = currencyEquivalence;
		}
	}
}
