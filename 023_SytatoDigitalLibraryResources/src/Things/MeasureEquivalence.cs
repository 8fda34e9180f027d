/*
 * Reads one measure equivalence row: a unit label, an optional single value and an optional
 * min–max range. When the current culture's language is es, listed labels are replaced through a
 * fixed table. Everything is resolved once in the constructor and exposed unchanged.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using Sytato.DigitalLibrary.Resources.SemanticDataResources;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using System;

namespace Sytato.DigitalLibrary.Resources.Things
{
	public sealed class MeasureEquivalence
	{
        /// <summary>
        /// Replacement labels used under Spanish; any label not listed passes through as stored.
        /// </summary>
        static readonly ReadOnlyDictionary<string, string> s_dictSpanishUnitLabels = new Dictionary<string, string>
        {
            { "ft", "p" },
            { "in", "pg" },
            { "bu", "fa" }
        }.AsReadOnly();

        const string c_strSqlGetMeasureEquivalenceInfo =
			"select UnitLabel, Value, MinValue, MaxValue from MeasureEquivalences where Id = @RecordId limit 1;";

		readonly string m_strUnitLabel;
		readonly double? m_fValue;
		readonly TupleStruct<double, double>? m_valueRange;

		internal MeasureEquivalence(IConnector conn, long nRecordId)
		{
            if (conn == null)
                throw new ArgumentNullException("conn");

			using (IDataReader reader = conn.ExecuteReader(c_strSqlGetMeasureEquivalenceInfo, "RecordId", nRecordId))
			{
				Verify.IsTrue(reader.Read());
				m_strUnitLabel = GetLocalizedUnitLabel(reader.GetString(0));
				m_fValue = reader.GetValue<double?>(1);

				double? fMin = reader.GetValue<double?>(2);
				double? fMax = reader.GetValue<double?>(3);
                // A range exists only when both bounds are present. Min 2.5 with max null leaves
                // ValueRange null, while Value is read independently of the bounds.
                m_valueRange = !fMin.HasValue || !fMax.HasValue ? default(TupleStruct<double, double>?) : TupleStruct.Create(fMin.Value, fMax.Value);
			}
		}

		public string UnitLabel
		{
			get
			{
				return m_strUnitLabel;
			}
		}

		public double? Value
		{
			get
			{
				return m_fValue;
			}
		}

		public TupleStruct<double, double>? ValueRange
		{
			get
			{
				return m_valueRange;
			}
		}

        static string GetLocalizedUnitLabel(string strUnitLabel)
        {
            // This runs during construction, so the label reflects the culture current at that
            // time, not when UnitLabel is later read.
            return Culture.Current.LanguageName.Language == "es" &&
                s_dictSpanishUnitLabels.ContainsKey(strUnitLabel)
                    ? s_dictSpanishUnitLabels[strUnitLabel]
                    : strUnitLabel;
        }
	}
}
