/*
 * Finds concepts in a vocabulary kept in an SQLite database named lcv.db inside an encrypted
 * volume, either by semantic data key or by a query on text or on a data type reference.
 * FindConcepts resolves the query language, picks the text path or the reference path, and gives
 * GetQueryResults one function that yields concept ids and one that builds a result per id. Both
 * functions run on the same connection, opened for the one call. The text path sorts its rows in
 * code into exact, prefix and substring tiers, while the reference path leaves filtering, ordering
 * and limiting to SQL. Cancellation through IWorkState is checked while rows are read and while
 * results are built.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Sytato.Utility.SQLite;
using System.Data.SQLite;
using System.Linq;
using System.Data;

namespace Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary
{
	internal sealed class LorvinixControlledVocabularyResourceCore : EncryptedVolumeResourceCore
	{
		protected override Resource CreateShim()
		{
			return new LorvinixControlledVocabularyResource(this);
		}

		internal LorvinixControlledVocabularyResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			SetDatabaseName(c_strDatabaseName);
			// The metadata gets the connector factory rather than a connection, so it can open
			// connections of its own when asked for languages or data types.
			m_metadata = new LorvinixControlledVocabularyResourceMetadata(CreateConnector);
		}

		internal Concept GetConcept(string strId, Globalization.Culture culture)
		{
			using (IConnector conn = CreateConnector())
			{
				using (Scope openScope = conn.OpenConnection())
				{
					// With no matching key the scalar is null and the method returns null; limit 1
					// keeps only the first row if a key matches several concepts.
					long? valConceptId = conn.ExecuteScalar<long?>(c_strSqlGetEntityIdByKey, "SemanticDataKey", strId);
					// The Concept is built while the scope is still open, because it reads through
					// this connection.
					return (valConceptId.HasValue) ? new Concept(conn, valConceptId.Value, m_metadata, culture) : null;
				}
			}
		}

		internal ReadOnlyCollection<ConceptQueryResult> FindConcepts(ConceptQuery query, IWorkState state)
		{
			string strLanguage;
			// An explicit language the vocabulary doesn't support yields an empty result, not an
			// exception.
			if (!TryGetQueryLanguage(query.Language, m_metadata, out strLanguage))
			{
				return ListUtility.CreateReadOnlyCollection<ConceptQueryResult>();
			}

			// Each ASCII apostrophe becomes U+2019 before matching, so "d'Arc" is searched as
			// "d’Arc".
			string strQueryText = (query.Text == null) ? null : query.Text.Replace('\'', '’');
			Func<IConnector, long, ConceptQueryResult> fnCreateResultFromId = (conn, nId) => CreateResultFromId(conn, nId, m_metadata);

			// Text takes precedence; giving both Text and Reference throws.
			if (!strQueryText.IsNullOrEmpty())
			{
				if (query.Reference != null)
				{
					throw new NotSupportedException("Text and Reference not supported together.");
				}

				// The chosen fragment replaces {0} in both LIKE clauses, e.g. substring mode
				// yields "Labels.Text like '%' || @Text || '%' escape '\'".
				string strTextMatchFormat = query.ExactTextMatchesOnly ? c_strSqlExactMatchFormat : c_strSqlSubstringMatchFormat;
				return GetQueryResults(CreateConnector, conn => GetEntityIdsByName(conn, c_strSqlGetEntityIdsByNameWithMatchingTextFormat.FormatInvariant(strTextMatchFormat), strQueryText, c_nMatchingTextColumns, strLanguage, query.MaxResults, state), fnCreateResultFromId, state);
			}

			if (query.Reference != null)
			{
				if (query.Language.HasValue)
				{
					throw new NotSupportedException("Language and Reference not supported together.");
				}
				if (query.ExactTextMatchesOnly)
				{
					throw new NotSupportedException("ExactTextMatchesOnly and Reference not supported together.");
				}
				// The reference path rejects Language and ExactTextMatchesOnly, and passes the
				// Craw threshold as an extra SQL parameter pair.
				return GetQueryResults(CreateConnector, conn => GetLimitedEntityIdsInReference(conn, c_strSqlGetLimitedEntityIdsInReferenceFormat, m_metadata, query.Reference, query.MaxResults, state, "Craw", AutoReferences.CrawThreshold), fnCreateResultFromId, state);
			}

			// Reached when Text is null or empty and there is no Reference.
			throw new NotSupportedException("Text or Reference must be specified.");
		}

		private static IEnumerable<long> GetEntityIdsByName(IConnector conn, string strSqlGetEntityIdsByNameWithMatchingText, string strName, int nMatchingTextColumns, string strLanguage, int? nMaxResults, IWorkState state)
		{
			// The name is bound, escaped for LIKE, as the LIKE text and passed unescaped for
			// ranking, and only the concept ids are kept.
			IEnumerable<TupleStruct<long, string>> seqGetEntityIdsByNameWithMatchingText = GetEntityIdsByNameWithMatchingText(conn, strSqlGetEntityIdsByNameWithMatchingText, strName, nMatchingTextColumns, nMaxResults, state, "@Language", strLanguage, c_strSqlExactMatchFormat, SQLiteUtility.EscapeLikeParameter(strName));
			return seqGetEntityIdsByNameWithMatchingText.Select(x => x.First);
		}

		/// <summary>
		/// Reads rows in SQL order and groups concepts into three tiers by how their label or term
		/// text matches the folded name. A new run starts each time the id differs from the
		/// previous row's id, and the run number at a concept's first hit fixes its place within
		/// its tier.
		/// </summary>
		private static IEnumerable<TupleStruct<long, string>> GetEntityIdsByNameWithMatchingText(IConnector conn, string strSqlGetEntityIdsByNameWithMatchingText, string strName, int nMatchingTextColumns, int? nMaxItems, IWorkState state, params object[] aobjSqlParameters)
		{
			// A null limit means no limit.
			int nMax = nMaxItems ?? Int32.MaxValue;
			Dictionary<long, TupleStruct<int, string>> dictLabelMatches = new Dictionary<long, TupleStruct<int, string>>();
			Dictionary<long, TupleStruct<int, string>> dictPartialLabelMatches = new Dictionary<long, TupleStruct<int, string>>();
			Dictionary<long, TupleStruct<int, string>> dictOtherMatches = new Dictionary<long, TupleStruct<int, string>>();
			string strFoldedName = strName.FoldCase();
			// Holds the texts already tested in the current run, so a text repeated across the
			// label and term columns is tested once.
			HashSet<string> setAlreadyConsidered = new HashSet<string>();
			using (IDataReader reader = conn.ExecuteReader(strSqlGetEntityIdsByNameWithMatchingText, aobjSqlParameters))
			{
				long nLastEntityId = int.MinValue; // Tends to avoid accidental zero collisions.
				// Starts at -1 so the first run is numbered 0.
				int nEntityRuns = -1;

				while (reader.Read() && !state.Canceled)
				{
					long nEntityId = reader.GetInt64(0);
					if (nEntityId != nLastEntityId)
					{
						nLastEntityId = nEntityId;
						setAlreadyConsidered.Clear();
						++nEntityRuns;
						// Checked only when a new run starts, so the rows of the previous concept
						// are all processed first; with nMax = 2, reading stops at the first row
						// after two concepts have matched exactly.
						if (dictLabelMatches.Count >= nMax)
							break;
					}

					// Column 0 is the id; columns 1 and 2 hold the label text and the term text.
					for (int nColumn = 0; nColumn < nMatchingTextColumns; ++nColumn)
					{
						string strMatchText = reader.GetValue<string>(nColumn + 1);
						// A column is null when its left join found nothing for that row.
						if (!strMatchText.IsNullOrEmpty() && !setAlreadyConsidered.Contains(strMatchText))
						{
							setAlreadyConsidered.Add(strMatchText);
							string strFoldedMatchText = strMatchText.FoldCase();
							// An exact match is also a prefix match, and a prefix match is also a
							// substring match, so the else-if chain below records the strongest
							// kind; a text that matches none of them throws
							// InvalidOperationException.
							bool fIsExactMatch = (strFoldedMatchText == strFoldedName);
							bool fIsStartMatch = strFoldedMatchText.StartsWith(strFoldedName);
							bool fIsPartialMatch = strFoldedMatchText.Contains(strFoldedName);

							// An exact match moves the concept into the top tier and drops it from
							// the lower ones; the first exact text found is the one kept.
							if (fIsExactMatch)
							{
								if (!dictLabelMatches.ContainsKey(nEntityId))
								{
									dictLabelMatches[nEntityId] = TupleStruct.Create(nEntityRuns, strMatchText);
								}
								dictPartialLabelMatches.Remove(nEntityId);
								dictOtherMatches.Remove(nEntityId);
							}
							else if (fIsStartMatch)
							{
								// A prefix match counts only if the concept has no exact match
								// yet, and it drops any substring entry.
								if (!dictLabelMatches.ContainsKey(nEntityId))
								{
									if (!dictPartialLabelMatches.ContainsKey(nEntityId))
									{
										dictPartialLabelMatches[nEntityId] = TupleStruct.Create(nEntityRuns, strMatchText);
									}
									dictOtherMatches.Remove(nEntityId);
								}
							}
							else if (fIsPartialMatch)
							{
								// A substring match is recorded only for a concept not yet in any
								// tier.
								if (!dictLabelMatches.ContainsKey(nEntityId) && !dictPartialLabelMatches.ContainsKey(nEntityId) && !dictOtherMatches.ContainsKey(nEntityId))
								{
									dictOtherMatches[nEntityId] = TupleStruct.Create(nEntityRuns, strMatchText);
								}
							}
							else
								throw new InvalidOperationException("For Id {0}, Match {1} was returned as a result for Name {2}".FormatInvariant(nEntityId, strMatchText, strName));
						}
					}
				}
			}
			// On cancellation the matches collected so far are discarded.
			if (state.Canceled)
				return Enumerable.Empty<TupleStruct<long, string>>();

			// Tiers are joined in order exact, prefix, substring, each sorted by run number, then
			// cut to nMax; e.g. with nMax = 3, exact {A run 4}, prefix {B run 0, C run 2} and
			// substring {D run 1} give A, B, C.
			return dictLabelMatches.OrderBy(pair => pair.Value.First).Select(pair => TupleStruct.Create(pair.Key, pair.Value.Second)).
				Concat(dictPartialLabelMatches.OrderBy(pair => pair.Value.First).Select(pair => TupleStruct.Create(pair.Key, pair.Value.Second))).
				Concat(dictOtherMatches.OrderBy(pair => pair.Value.First).Select(pair => TupleStruct.Create(pair.Key, pair.Value.Second))).
				UntilCanceled(state).Take(nMax);
		}

        private static ConceptQueryResult CreateResultFromId(IConnector conn, long nId, LorvinixControlledVocabularyResourceMetadata metadata)
		{
			Concept concept = new Concept(conn, nId, metadata);
			return new ConceptQueryResult { Concept = concept, ConceptId = concept.Id };
		}

		/// <summary>
		/// Runs both steps on one connection scope; ToList forces the lazy sequences to be read
		/// before the scope and connector are disposed.
		/// </summary>
		private static ReadOnlyCollection<TQueryResult> GetQueryResults<TValue, TQueryResult>(Func<IConnector> fnCreateConnector, Func<IConnector, IEnumerable<TValue>> fnGetValues, Func<IConnector, TValue, TQueryResult> fnCreateResults, IWorkState state)
		{
			// Starts empty, so a call canceled before results are built returns an empty list.
			var lstResults = new List<TQueryResult>().AsReadOnly();

			using (IConnector conn = fnCreateConnector())
			{
				using (Scope scope = conn.OpenConnection())
				{
					IEnumerable<TValue> seqValues = fnGetValues(conn);
					if (!state.Canceled)
					{
						lstResults = seqValues.Select(value => fnCreateResults(conn, value)).UntilCanceled(state).ToList().AsReadOnly();
					}
				}
			}
			return lstResults;
		}

		/// <summary>
		/// With no language, or Neutral, the current culture's language is used if it is a
		/// supported user language and the fallback language otherwise; e.g. a culture language not
		/// in SupportedUserLanguages resolves to FallbackLanguage and returns true. An explicit
		/// language must be in SupportedLanguages or the method returns false.
		/// </summary>
		private static bool TryGetQueryLanguage(LanguageName? language, LorvinixControlledVocabularyResourceMetadata metadata, out string strLanguage)
		{
			HashSet<string> setSupportedLanguages = metadata.SupportedLanguages;
			HashSet<string> setSupportedUserLanguages = metadata.SupportedUserLanguages;
			string strFallbackLanguage = metadata.FallbackLanguage;
			if (!language.HasValue || language.Value == LanguageName.Neutral)
			{
				string strUserLanguage = Culture.Current.LanguageName.Language;
				strLanguage = setSupportedUserLanguages.Contains(strUserLanguage) ? strUserLanguage : strFallbackLanguage;
			}
			else
			{
				strLanguage = language.Value.Language;
				if (!(setSupportedLanguages.Contains(strLanguage)))
				{
					return false;
				}
			}
			return true;
		}

		private static IEnumerable<long> GetLimitedEntityIdsInReference(IConnector conn, string strSqlGetLimitedEntityIdsInReferenceFormat, LorvinixControlledVocabularyResourceMetadata metadata, DataTypeReference reference, int? nMaxResults, IWorkState state, params object[] aobjSqlParameters)
		{
			ReadOnlyCollection<DataTypeReference> lstDataTypeReferences = GetReferencesForQuery(metadata, reference);
			// A reference that maps to none of the supported data types returns an empty list
			// without querying.
			if (state.Canceled || lstDataTypeReferences.Count == 0)
			{
				return ListUtility.CreateReadOnlyCollection<long>();
			}

			TupleStruct<string, object[]> queryParts = GetQueryPartsForReferences(lstDataTypeReferences);
			string strGetLimitedConceptsWithMatchingFilters = strSqlGetLimitedEntityIdsInReferenceFormat.FormatInvariant(queryParts.First);

			// Parameters are name/value pairs: @MaxResults first (null becomes Int32.MaxValue),
			// then the caller's pairs, then three pairs for each reference. The reader is disposed
			// once it has been read to the end or until cancellation.
			return conn.ExecuteReader(strGetLimitedConceptsWithMatchingFilters, new object[] { "@MaxResults", nMaxResults ?? Int32.MaxValue }.
				Concat(aobjSqlParameters).Concat(queryParts.Second).ToArray()).
				DisposeAfter((IDataReader reader) => reader.ReadToEnd(state, r => r.GetInt64(0))).UntilCanceled(state).ToList().AsReadOnly();
		}

		private static ReadOnlyCollection<DataTypeReference> GetReferencesForQuery(LorvinixControlledVocabularyResourceMetadata metadata, DataTypeReference reference)
		{
			return reference.ConvertToDataTypes(metadata.SupportedDataTypes);
		}

        /// <summary>
        /// Reference n contributes one parenthesized clause, joined with " or ", plus pairs for
        /// DataType{n}, PastEndSortKey{n} and StartSortKey{n}; two references give two clauses and
        /// twelve parameter entries.
        /// </summary>
        private static TupleStruct<string, object[]> GetQueryPartsForReferences(IEnumerable<DataTypeReference> seqReferences)
        {
            return TupleStruct.Create(
                StringUtility.Join(seqReferences.Select((dtr, n) => c_strSqlDataTypeReferenceMatchFormat.FormatInvariant(n)), " or "),
                seqReferences.SelectMany((dtr, n) => new object[]
															  {	c_strSqlDataTypeParameterFormat.FormatInvariant(n), dtr.DataType.Name,
																c_strSqlPastEndSortKeyFormat.FormatInvariant(n), dtr.GetPastEndSortKey(),
																c_strSqlStartSortKeyFormat.FormatInvariant(n), dtr.GetStartSortKey() }).ToArray());
        }

        private readonly LorvinixControlledVocabularyResourceMetadata m_metadata;
		private const string c_strDatabaseName = "lcv.db";
		private const string c_strSqlSubstringMatchFormat = "'%' || @Text || '%'";
		private const string c_strSqlExactMatchFormat = "@Text";
		private const string c_strSqlGetEntityIdByKey = @"
			select Concepts.Id from Concepts
				inner join SemanticData on Concepts.SemanticDataId = SemanticData.Id
				where SemanticData.SemanticDataKey = @SemanticDataKey
				limit 1";
		/// <summary>
		/// Finds concepts linked through auto reference instances whose Craw is above the
		/// threshold, or named directly as a reference's including or key concept, ranked by
		/// descending SemanticData.Rank and then by key.
		/// </summary>
		private const string c_strSqlGetLimitedEntityIdsInReferenceFormat = @"
			select distinct Concepts.Id from DataTypeReferences
				left join AutoReferenceInstances on AutoReferenceInstances.DataTypeReferenceId = DataTypeReferences.Id and AutoReferenceInstances.Craw > @Craw
				left join AutoReferences on AutoReferenceInstances.AutoReferencesId = AutoReferences.Id
				inner join Concepts on Concepts.AutoReferencesId = AutoReferences.Id or Concepts.Id = DataTypeReferences.IncludingConceptId or Concepts.Id = DataTypeReferences.KeyConceptId
				inner join SemanticData on Concepts.SemanticDataId = SemanticData.Id
				where ({0})
				order by SemanticData.Rank desc, SemanticData.SemanticDataKey
				limit @MaxResults";
		/// <summary>
		/// Yields one row per combination of matching label and term for each concept; the where
		/// clause drops rows in which neither join matched.
		/// </summary>
		private const string c_strSqlGetEntityIdsByNameWithMatchingTextFormat = @"
			select distinct(Concepts.Id), Labels.Text as LabelsText, Terms.Text as TermsText from Concepts
			inner join SemanticData on Concepts.SemanticDataId = SemanticData.Id
			left join Labels on SemanticData.Id = Labels.SemanticDataId and Labels.Language = @Language and Labels.Text like {0} escape '\'
			left join Terms on Concepts.Id = Terms.ConceptId and Terms.Language = @Language and Terms.Text like {0} escape '\'
			where Labels.Text is not null or Terms.Text is not null
			order by (case Terms.IsPreferred when null then 0 when 0 then 0 else 1 end) desc, SemanticData.Rank desc, SemanticData.SemanticDataKey";
		/// <summary>
		/// Two half-open sort-key ranges overlap when each starts before the other ends, so a
		/// stored range [5, 10) matches a query range [8, 12) but not [10, 12).
		/// </summary>
		private const string c_strSqlDataTypeReferenceMatchFormat = "(DataTypeReferences.DataType = @DataType{0} and DataTypeReferences.StartSortKey < @PastEndSortKey{0} and DataTypeReferences.PastEndSortKey > @StartSortKey{0})";
		private const string c_strSqlDataTypeParameterFormat = "DataType{0}";
		private const string c_strSqlPastEndSortKeyFormat = "PastEndSortKey{0}";
        private const string c_strSqlStartSortKeyFormat = "StartSortKey{0}";
        /// <summary>
        /// Must equal the number of text columns selected after the id in the name query.
        /// </summary>
        private const int c_nMatchingTextColumns = 2;
    }
}
