/*
 * Pairs the imperial and metric equivalences for one set row. The constructor reads both ids from
 * the set row, closes that reader, and then builds a MeasureEquivalence for each id; each of those
 * runs its own query on the same connection.
 */
using System;
using System.Data;
using System.Linq;
using Sytato.DigitalLibrary.Resources.SemanticDataResources;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.Things
{
	public sealed class MeasureEquivalenceSet
	{
		const string c_strSqlGetMeasureEquivalenceSet =
			"select ImperialMeasureEquivalenceId, MetricMeasureEquivalenceId from MeasureEquivalenceSets where Id = @RecordId limit 1;";

		readonly MeasureEquivalence m_measureEquivalenceImperial;
		readonly MeasureEquivalence m_measureEquivalenceMetric;

		internal MeasureEquivalenceSet(IConnector conn, long nRecordId)
		{
		    if (conn == null)
		        throw new ArgumentNullException("conn");

			long nMeasureEquivalenceIdImperial, nMeasureEquivalenceIdMetric;
			using (IDataReader reader = conn.ExecuteReader(c_strSqlGetMeasureEquivalenceSet, "RecordId", nRecordId))
			{
				// The set row must exist, and both id columns are read as non-null longs.
				Verify.IsTrue(reader.Read());
				nMeasureEquivalenceIdImperial = reader.GetInt64(0);
				nMeasureEquivalenceIdMetric = reader.GetInt64(1);
			}

			// These nested loads run only after the using block has closed the set reader.
			m_measureEquivalenceImperial = new MeasureEquivalence(conn, nMeasureEquivalenceIdImperial);
			m_measureEquivalenceMetric = new MeasureEquivalence(conn, nMeasureEquivalenceIdMetric);
		}
		
		public MeasureEquivalence ImperialMeasureEquivalence
		{
			get
			{
				return m_measureEquivalenceImperial;
			}
		}

		public MeasureEquivalence MetricMeasureEquivalence
		{
			get
			{
				return m_measureEquivalenceMetric;
			}
		}
	}
}
