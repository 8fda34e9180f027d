/*
 * Reads one monetary equivalence row and reduces its monetary type to a currency, dropping the
 * material part. Euro, EuroGold, EuroSilver and EuroBronze all give Euro, and the four Usd
 * variants all give Usd. The numeric value is stored alongside the currency.
 */
using System;
using System.Data;
using Sytato.DigitalLibrary.Resources.SemanticDataResources;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.Things
{
	public sealed class MonetaryEquivalence
	{
		const string c_strSqlGetMonetaryEquivalenceInfo =
			"select MonetaryType, Value from MonetaryEquivalences where Id = @RecordId limit 1;";

		readonly MeasureCurrencyKind m_currencyKind;
		readonly double m_fValue;

		internal MonetaryEquivalence(IConnector conn, long nRecordId)
		{
            if (conn == null)
                throw new ArgumentNullException("conn");

			using (IDataReader reader = conn.ExecuteReader(c_strSqlGetMonetaryEquivalenceInfo, "RecordId", nRecordId))
			{
				// Exactly one row must be returned for the id, or construction fails here.
				Verify.IsTrue(reader.Read());
				MeasureMonetaryKind monetaryKind = EnumUtility.Parse<MeasureMonetaryKind>(reader.GetString(0));
				switch (monetaryKind)
				{
					case MeasureMonetaryKind.Euro:
					case MeasureMonetaryKind.EuroGold:
					case MeasureMonetaryKind.EuroSilver:
					case MeasureMonetaryKind.EuroBronze:
						m_currencyKind = MeasureCurrencyKind.Euro;
						break;

					case MeasureMonetaryKind.Usd:
					case MeasureMonetaryKind.UsdGold:
					case MeasureMonetaryKind.UsdSilver:
					case MeasureMonetaryKind.UsdBronze:
						m_currencyKind = MeasureCurrencyKind.Usd;
						break;
				}

				// Value is read from the second column as a non-null double.
				m_fValue = reader.GetDouble(1);
			}
		}

		public MeasureCurrencyKind CurrencyKind
		{
			get
			{
				return m_currencyKind;
			}
		}

		public double Value
		{
			get
			{
				return m_fValue;
			}
		}
	}
}
