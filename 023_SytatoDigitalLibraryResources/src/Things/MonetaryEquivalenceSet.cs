/*
 * Loads a set holding a USD and a Euro monetary equivalence plus the weighed material they
 * describe. The constructor reads the set row joined to its USD equivalence and derives the
 * material from that equivalence's type. It then builds both MonetaryEquivalence objects after the
 * reader is closed, and each one issues its own query. The currency part of the type is discarded
 * here, and each MonetaryEquivalence keeps its own.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Sytato.DigitalLibrary.Resources.SemanticDataResources;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.Things
{
	public sealed class MonetaryEquivalenceSet
	{
		/// <summary>
		/// The inner join touches only the USD equivalence, so the material kind comes from the USD
		/// row's type, and a set whose USD equivalence row is absent returns no row.
		/// </summary>
		const string c_strSqlGetMonetaryEquivalenceSetInfo =
			@"
			select MonetaryEquivalences.MonetaryType, UsdMonetaryEquivalenceId, EuroMonetaryEquivalenceId from MonetaryEquivalenceSets
				inner join MonetaryEquivalences on MonetaryEquivalenceSets.UsdMonetaryEquivalenceId = MonetaryEquivalences.Id
				where MonetaryEquivalenceSets.Id = @RecordId
				limit 1;";

		readonly MonetaryEquivalence m_monetaryEquivalenceUsd;
		readonly MonetaryEquivalence m_monetaryEquivalenceEuro;
		readonly MeasureWeighedMaterialKind m_weighedMaterialKind;

		internal MonetaryEquivalenceSet(IConnector conn, long nRecordId)
		{
            if (conn == null)
                throw new ArgumentNullException("conn");

            long nMonetaryEquivalenceIdUsd, nMonetaryEquivalenceIdEuro;
			using (IDataReader reader = conn.ExecuteReader(c_strSqlGetMonetaryEquivalenceSetInfo, "RecordId", nRecordId))
			{
				Verify.IsTrue(reader.Read());
				MeasureMonetaryKind monetaryKind = EnumUtility.Parse<MeasureMonetaryKind>(reader.GetString(0));
				// Maps the type to a material regardless of currency: UsdGold and EuroGold give
				// Gold, and plain Usd and Euro give None.
				switch (monetaryKind)
				{
					case MeasureMonetaryKind.Usd:
					case MeasureMonetaryKind.Euro:
						m_weighedMaterialKind = MeasureWeighedMaterialKind.None;
						break;

					case MeasureMonetaryKind.UsdGold:
					case MeasureMonetaryKind.EuroGold:
						m_weighedMaterialKind = MeasureWeighedMaterialKind.Gold;
						break;

					case MeasureMonetaryKind.UsdSilver:
					case MeasureMonetaryKind.EuroSilver:
						m_weighedMaterialKind = MeasureWeighedMaterialKind.Silver;
						break;

					case MeasureMonetaryKind.UsdBronze:
					case MeasureMonetaryKind.EuroBronze:
						m_weighedMaterialKind = MeasureWeighedMaterialKind.Bronze;
						break;
				}

				nMonetaryEquivalenceIdUsd = reader.GetInt64(1);
				nMonetaryEquivalenceIdEuro = reader.GetInt64(2);
			}

			// Each constructor re-reads its own row by id, so the USD row is fetched a second time
			// here.
			m_monetaryEquivalenceUsd = new MonetaryEquivalence(conn, nMonetaryEquivalenceIdUsd);
			m_monetaryEquivalenceEuro = new MonetaryEquivalence(conn, nMonetaryEquivalenceIdEuro);
		}

		public MeasureWeighedMaterialKind WeighedMaterialKind
		{
			get
			{
				return m_weighedMaterialKind;
			}
		}

		public MonetaryEquivalence UsdMonetaryEquivalence
		{
			get
			{
				return m_monetaryEquivalenceUsd;
			}
		}

		public MonetaryEquivalence EuroMonetaryEquivalence
		{
			get
			{
				return m_monetaryEquivalenceEuro;
			}
		}
	}
}
