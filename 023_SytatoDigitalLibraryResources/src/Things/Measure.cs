/*
 * Loads one measure record entirely in its constructor. It reads the subkind, then singular and
 * plural display strings chosen by the current culture's language with a fallback language from
 * metadata. It then reads relative equivalences oriented toward this measure, an optional measure
 * equivalence set, and the monetary equivalence sets. Nested sets build their own objects from the
 * same connection, so constructing a Measure issues a chain of queries. Everything is kept in
 * readonly fields that the properties return unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using Sytato.DigitalLibrary.Resources.SemanticDataResources;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.Things
{
	public sealed class Measure : Realia
	{
        const string c_strSqlGetRealiaId =
			"select RealiaId from Measures where Id = @RecordId limit 1;";

		const string c_strSqlGetSubkind =
			"select Subtype from Measures where Id = @RecordId limit 1;";

		/// <summary>
		/// Matches rows in either language and sorts the user-language row first, so limit 1 picks
		/// it when present and the fallback row otherwise. For example, with user language fr and
		/// fallback en, it returns the fr row if one exists, else the en row.
		/// </summary>
		const string c_strSqlGetDisplayStringForLanguage =
			@"
			select Singular, Plural from DisplayString
				where MeasureId = @RecordId and (Language = @UserLanguage or Language = @FallbackLanguage)
				order by (Language = @UserLanguage) desc
				limit 1;";

		const string c_strSqlGetDisplayString =
			@"
			select Singular, Plural from DisplayString
				where MeasureId = @RecordId and Language = @FallbackLanguage
				limit 1;";

		/// <summary>
		/// Gathers equivalences in which this measure is on either side. Rows where it is the From
		/// side keep their ratio, and rows where it is the To side swap numerator and denominator,
		/// so every ratio reads relative to this measure. A row stored from A to B as 3/1 therefore
		/// appears as 3/1 when loading A and as 1/3 when loading B. Casting to real before dividing
		/// keeps 1/3 from sorting as integer 0, and results come largest ratio first.
		/// </summary>
		const string c_strSqlGetRelativeEquivalences =
			@"
			select ResultSet.Numerator, ResultSet.Denominator, ResultSet.SemanticDataKey from
				(select RelativeEquivalences.RelativeNumerator as Numerator, RelativeEquivalences.RelativeDenominator as Denominator, SemanticData.SemanticDataKey as SemanticDataKey from RelativeEquivalences
					inner join Measures on RelativeEquivalences.MeasureRelativeToId = Measures.Id
					inner join Realia on Measures.RealiaId = Realia.Id
					inner join Bk on Realia.BkId = Bk.Id
					inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
					where RelativeEquivalences.MeasureRelativeFromId = @RecordId

				union

				select RelativeEquivalences.RelativeDenominator as Numerator, RelativeEquivalences.RelativeNumerator as Denominator, SemanticData.SemanticDataKey as SemanticDataKey from RelativeEquivalences
					inner join Measures on RelativeEquivalences.MeasureRelativeFromId = Measures.Id
					inner join Realia on Measures.RealiaId = Realia.Id
					inner join Bk on Realia.BkId = Bk.Id
					inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
					where RelativeEquivalences.MeasureRelativeToId = @RecordId) as ResultSet

			order by cast (Numerator as real) / cast (Denominator as real) desc;";

		const string c_strSqlGetMeasureEquivalenceSet =
			"select MeasureEquivalenceSetId from Measures where Id = @RecordId limit 1;";

		const string c_strSqlGetMonetaryEquivalenceSets =
			"select Id from MonetaryEquivalenceSets where MeasureId = @RecordId;";

		readonly MeasureSubkind m_subkind;
		readonly string m_strSingularDisplayString;
		readonly string m_strPluralDisplayString;
        readonly ReadOnlyCollection<RelativeEquivalence> m_listRelativeEquivalences;
		readonly MeasureEquivalenceSet m_measureEquivalenceSet;
        readonly ReadOnlyCollection<MonetaryEquivalenceSet> m_listMonetaryEquivalenceSets;

		/// <summary>
		/// nRecordId is the Measures row id; its RealiaId is looked up in the base call before this
		/// body runs.
		/// </summary>
		internal Measure(IConnector conn, long nRecordId, SemanticDataResourceMetadata metadata)
            : base(conn, conn.ExecuteScalar<long>(c_strSqlGetRealiaId, "RecordId", nRecordId), metadata)
		{
            if (conn == null)
                throw new ArgumentNullException("conn");
            if (metadata == null)
                throw new ArgumentNullException("metadata");

			m_subkind = EnumUtility.Parse<MeasureSubkind>(conn.ExecuteScalar<string>(c_strSqlGetSubkind, "RecordId", nRecordId));

            LanguageName userLanguageName = Culture.Current.LanguageName;
            string strUserLanguage = userLanguageName.Language;


            // The user's language is queried only when metadata lists it as supported; otherwise
            // only the fallback-language row is requested.
            IDataReader readerDisplayString = metadata.SupportedUserLanguages.Contains(strUserLanguage)
                ? conn.ExecuteReader(c_strSqlGetDisplayStringForLanguage, "RecordId", nRecordId,
                                     "UserLanguage", strUserLanguage,
                                     "FallbackLanguage", metadata.FallbackLanguage)
                : conn.ExecuteReader(c_strSqlGetDisplayString, "RecordId", nRecordId,
                                     "FallbackLanguage", metadata.FallbackLanguage);

            using (readerDisplayString)
		    {
                // A display-string row must exist in one of the queried languages, or construction
                // fails here.
                Verify.IsTrue(readerDisplayString.Read());
				m_strSingularDisplayString = readerDisplayString.GetString(0);
				m_strPluralDisplayString = readerDisplayString.GetString(1);
			}


		    IDataReader readerRelativeEquivalences =
                conn.ExecuteReader(c_strSqlGetRelativeEquivalences, "RecordId", nRecordId);
            m_listRelativeEquivalences = readerRelativeEquivalences.DisposeAfter(reader => reader
                .ReadToEnd(r => new RelativeEquivalence(r.GetInt32(0), r.GetInt32(1), r.GetString(2))));


            // The set id column is read as nullable, and a MeasureEquivalenceSet is built only
            // when it holds a value.
            long? nMeasureEquivalenceSetId = conn.ExecuteScalar<long?>(c_strSqlGetMeasureEquivalenceSet, "RecordId", nRecordId);
            m_measureEquivalenceSet = nMeasureEquivalenceSetId.IfNotNull(n => new MeasureEquivalenceSet(conn, n));


		    IDataReader readerMonetaryEquivalenceSets =
                conn.ExecuteReader(c_strSqlGetMonetaryEquivalenceSets, "RecordId", nRecordId);
            ReadOnlyCollection<long> arrayMonetaryEquivalenceSetIds = readerMonetaryEquivalenceSets.DisposeAfter(reader => reader
                .ReadToEnd(r => r.GetInt64(0)));
            // One MonetaryEquivalenceSet is built from conn per id, and the list is materialized
            // so all of these lookups finish during construction.
            m_listMonetaryEquivalenceSets = arrayMonetaryEquivalenceSetIds.Select(n => new MonetaryEquivalenceSet(conn, n)).ToList().AsReadOnly();
		}

		public MeasureSubkind Subkind
		{
			get
			{
				return m_subkind;
			}
		}

		public string SingularDisplayString
		{
			get
			{
				return m_strSingularDisplayString;
			}
		}

		public string PluralDisplayString
		{
			get
			{
				return m_strPluralDisplayString;
			}
		}

		public ReadOnlyCollection<RelativeEquivalence> RelativeEquivalences
		{
			get
			{
				return m_listRelativeEquivalences;
			}
		}

		public MeasureEquivalenceSet MeasureEquivalenceSet
		{
			get
			{
				return m_measureEquivalenceSet;
			}
		}

        public ReadOnlyCollection<MonetaryEquivalenceSet> MonetaryEquivalenceSets
		{
			get
			{
				return m_listMonetaryEquivalenceSets;
			}
		}

        /// <summary>
        /// Returns the singular display string picked for the culture that was current when the
        /// measure was constructed.
        /// </summary>
        public override string PreferredName
        {
            get { return m_strSingularDisplayString; }
        }
	}
}
