using System;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
	/// <summary>
	/// An equivalence in currency.
	/// </summary>
	public sealed class BiblicalMeasureCurrencyEquivalence
	{
		private readonly string m_currencySymbol;
		private readonly string m_currencyIsoCode;
		private readonly double m_value;

		/// <summary>
		/// The currency symbol of the equivalence.
		/// </summary>
		[NotNull] public string CurrencySymbol { get { return m_currencySymbol; } }

		/// <summary>
		/// The ISO currency code of the equivalence.
		/// </summary>
		[NotNull] public string CurrencyIsoCode { get { return m_currencyIsoCode; } }

		/// <summary>
		/// The numeric value of the equivalence, e.g., <c>35.0</c>.
		/// </summary>
		public double Value { get { return m_value; } }

		[JsonConstructor]
		internal BiblicalMeasureCurrencyEquivalence(
			[NotNull] string currencySymbol,
			[NotNull] string currencyIsoCode,
			double value)
		{
			// The symbol and ISO code must be non-null but are not checked for format or for
			// agreement with each other.
			if(currencySymbol == null) throw new ArgumentNullException("currencySymbol");
			if(currencyIsoCode == null) throw new ArgumentNullException("currencyIsoCode");

			// Zero and negative amounts are rejected, so every currency equivalence stores a
			// positive value. A NaN value passes this comparison, because comparisons with NaN are
			// false.
			if(value <= 0.0) throw new ArgumentOutOfRangeException("value", value, "value must be > 0");

			m_currencySymbol = currencySymbol;
			m_currencyIsoCode = currencyIsoCode;
			m_value = value;
		}
	}
}
