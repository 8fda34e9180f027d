/*
 * Reads localized names, supported languages and data types, entity ids and counts from a
 * semantic-data database through IConnector. Callers pass SQL format strings whose {0} slot is
 * filled with an OR-joined predicate from GetQueryPartsForReferences, plus flat name/value
 * parameter arrays. The language used for a query is the current culture's language when the
 * database lists it as a user language, and the fallback language otherwise. Methods given a
 * connector factory open and dispose their own connection, while those given an IConnector use it
 * as it is. Where an IWorkState is passed, cancellation stops result enumeration early and yields
 * empty or partial results.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.SemanticDataResources
{
	public static class SemanticDataResourcesUtility
	{
		internal const double CrawThreshold = .4;
		/// <summary>
		/// Index n gives one clause whose parameters end in n. A row matches when its data type is
		/// equal and its half-open range [StartSortKey, PastEndSortKey) overlaps the reference's
		/// range. For example, a reference 10..20 matches a row 15..30 because 15 &lt; 20 and 30
		/// &gt; 10, but not a row 20..25, since 20 &lt; 20 fails.
		/// </summary>
		private const string c_strSqlDataTypeReferenceMatchFormat = "(DataTypeReferences.DataType = @DataType{0} and DataTypeReferences.StartSortKey < @PastEndSortKey{0} and DataTypeReferences.PastEndSortKey > @StartSortKey{0})";
		/// <summary>
		/// These parameter names have no '@' and take the same index n as the placeholders in the
		/// match clause, so names and placeholders line up.
		/// </summary>
		private const string c_strSqlDataTypeParameterFormat = "DataType{0}";
		private const string c_strSqlPastEndSortKeyFormat = "PastEndSortKey{0}";
		private const string c_strSqlStartSortKeyFormat = "StartSortKey{0}";
		private const string c_strSqlGetDataTypes = "select DataType from SupportedDataTypes;";
		private const string c_strSqlGetSupportedLanguages = "select Language from SupportedLanguages;";
		private const string c_strSqlGetSupportedUserLanguages = "select Language from SupportedLanguages where IsUserLanguage != 0;";
		/// <summary>
		/// If several rows are flagged as fallback, limit 1 keeps one of them, and which one is
		/// left to the database.
		/// </summary>
		private const string c_strSqlGetFallbackLanguage = "select Language from SupportedLanguages where IsFallback != 0 limit 1;";

		private const string c_strSqlGetPreferredNameFormat =
@"
			select Text from NameLabels
			inner join NamedBys on NameLabels.NameId = NamedBys.NameId
			where NamedBys.{0} = @RecordId and NamedBys.IsPreferred != 0 and NameLabels.Language = @UserLanguage
			limit 1;";

		/// <summary>
		/// Runs cmd as a scalar query, with every parameter except the language already added. If
		/// the current culture's language is a supported user language, it is tried first and the
		/// fallback is tried once only when that yields null. Otherwise only the fallback is
		/// queried. Returns null if neither finds a value.
		/// </summary>
		internal static T GetBestMatchingForCurrentLanguage<T>(this IDbCommand cmd, string strLanguageParameter, SemanticDataResourceMetadata metadata)
			where T: class
		{
			if (cmd == null)
				throw new ArgumentNullException("cmd");
			// Only an empty name is rejected here, and a null name passes this check.
			if ((strLanguageParameter != null) && (strLanguageParameter.Length == 0))
				throw new ArgumentException(@"strLanguageParameter must not be empty.", strLanguageParameter);
			if (metadata == null)
				throw new ArgumentNullException("metadata");

			T val;
			string strLanguageName = Globalization.Culture.Current.LanguageName.Language;
			if (metadata.SupportedUserLanguages.Contains(strLanguageName))
			{
				// Look up in the user language and if we don't find it, in the fallback language.

				var paramUserLanguage = cmd.AddNamedParameter(strLanguageParameter);
				paramUserLanguage.Value = strLanguageName;
				val = cmd.ExecuteScalar().CastValue<T>();
				if (val == null)
				{
					// The same parameter object is reused, so the retry differs from the first
					// execution only in its language value.
					paramUserLanguage.Value = metadata.FallbackLanguage;
					val = cmd.ExecuteScalar().CastValue<T>();
				}
			}
			else
			{
				// Look up in the fallback language.

				var paramFallbackLanguage = cmd.AddNamedParameter(strLanguageParameter);
				paramFallbackLanguage.Value = metadata.FallbackLanguage;
				val = cmd.ExecuteScalar().CastValue<T>();
			}
			return val;
		}

		/// <summary>
		/// strIdColumn goes into the SQL text, not into a parameter. A missing label in both
		/// languages gives an empty string instead of null.
		/// </summary>
		internal static string GetPreferredName(IConnector conn, string strIdColumn, long nRecordId, SemanticDataResourceMetadata metadata)
		{
			using (var cmd = conn.CreateCommand(StringUtility.FormatInvariant(c_strSqlGetPreferredNameFormat, strIdColumn)))
			{
				var paramRecordId = cmd.AddNamedParameter("RecordId");
				paramRecordId.Value = nRecordId;

				return GetBestMatchingForCurrentLanguage<string>(cmd, "UserLanguage", metadata) ?? String.Empty;
			}
		}

		internal static ReadOnlyCollection<DataTypeReference> GetReferencesForQuery(SemanticDataResourceMetadata metadata,
		                                                                            DataTypeReference reference)
		{
			// Expands one reference into references of the database's supported data types. An
			// empty result means nothing can match, and callers check for it before building SQL.
			return reference.ConvertToDataTypes(metadata.SupportedDataTypes);
		}

		/// <summary>
		/// First is the OR-joined predicate. Second holds alternating parameter names and values:
		/// two references give "(...0) or (...1)" and twelve items, DataType0, its name,
		/// PastEndSortKey0, key, StartSortKey0, key, then the same for index 1. seqReferences is
		/// enumerated twice, so it must yield the same order both times.
		/// </summary>
		internal static TupleStruct<string, object[]> GetQueryPartsForReferences(IEnumerable<DataTypeReference> seqReferences)
		{
			return TupleStruct.Create(
				seqReferences.Select((dtr, n) => StringUtility.FormatInvariant(c_strSqlDataTypeReferenceMatchFormat, n)).Join(" or "),
				seqReferences.SelectMany((dtr, n) => new object[]
				                                     {
				                                     	StringUtility.FormatInvariant(c_strSqlDataTypeParameterFormat, n), dtr.DataType.Name,
				                                     	StringUtility.FormatInvariant(c_strSqlPastEndSortKeyFormat, n), dtr.GetPastEndSortKey(),
				                                     	StringUtility.FormatInvariant(c_strSqlStartSortKeyFormat, n), dtr.GetStartSortKey(),
				                                     }).ToArray());
		}

		internal static TEntity GetEntity<TEntity>(Func<IConnector> fnCreateConnector, string strSqlGetEntityIdByKey, string strId, Func<IConnector, long, TEntity> fnCreateEntity) where TEntity: class
		{
			// The entity is built while the connection is open, so fnCreateEntity must read
			// everything it needs before returning.
			using (var conn = fnCreateConnector())
			using (conn.OpenConnection())
				return GetEntity(conn, strSqlGetEntityIdByKey, strId, fnCreateEntity);
		}

		internal static TEntity GetEntity<TEntity>(IConnector conn, string strSqlGetEntityIdByKey, string strId, Func<IConnector, long, TEntity> fnCreateEntity)
			where TEntity: class
		{
			// The key SQL must use @SemanticDataKey. A null scalar means no match and gives a null
			// entity, without calling fnCreateEntity.
			var nEntityId = conn.ExecuteScalar<long?>(strSqlGetEntityIdByKey, "@SemanticDataKey", strId);
			return (nEntityId != null) ? fnCreateEntity(conn, nEntityId.Value) : null;
		}

		internal static ReadOnlyCollection<TQueryResult> GetQueryResults<TValue, TQueryResult>(Func<IConnector> fnCreateConnector,
		                                                                                       Func<IConnector, IEnumerable<TValue>> fnGetValues, Func<IConnector, TValue, TQueryResult> fnCreateResults, IWorkState state)
		{
			var listResults = ListUtility.CreateReadOnlyCollection<TQueryResult>();

			using (var conn = fnCreateConnector())
			using (conn.OpenConnection())
			{
				var seqValues = fnGetValues(conn);
				// If the work is canceled after the values are fetched, the empty collection is
				// returned. ToList materializes the results while conn is still open, which
				// fnCreateResults needs.
				if (!state.Canceled)
					listResults = seqValues.Select(value => fnCreateResults(conn, value)).UntilCanceled(state).ToList().AsReadOnly();
			}

			return listResults;
		}

		internal static IEnumerable<long> GetLimitedEntityIdsInReference(IConnector conn, string strSqlGetLimitedEntityIdsInReferenceFormat,
		                                                                 SemanticDataResourceMetadata metadata, DataTypeReference reference,
		                                                                 int? nMaxResults, IWorkState state, params object[] aobjSqlParameters)
		{
			// An empty collection comes back without touching the database when the work is
			// canceled or no reference has a supported data type.
			var listValidReferences = GetReferencesForQuery(metadata, reference);
			if (state.Canceled || (listValidReferences.Count == 0))
				return ListUtility.CreateReadOnlyCollection<long>();

			var tblReferences = GetQueryPartsForReferences(listValidReferences);
			var strSql = StringUtility.FormatInvariant(strSqlGetLimitedEntityIdsInReferenceFormat, tblReferences.First);
			// A null nMaxResults binds int.MaxValue, in effect no limit. Parameters go in this
			// order: @MaxResults, the caller's extra pairs, then the reference pairs. The result
			// is a materialized list even though the declared type is IEnumerable.
			return conn.ExecuteReader(strSql,
			                          new object[] { "@MaxResults", nMaxResults ?? int.MaxValue }
			                          .Concat(aobjSqlParameters).Concat(tblReferences.Second).ToArray())
				.DisposeAfter(reader => reader.ReadToEnd<long>(state, r => r.GetInt64(0))).UntilCanceled(state).ToList().AsReadOnly();
		}

		internal static int GetEntityCountInReference(Func<IConnector> fnCreateConnector, string strSqlCountEntityIdsInReferenceFormat,
		                                              string strId, DataTypeReference reference, SemanticDataResourceMetadata metadata)
		{
			using (var conn = fnCreateConnector())
			using (conn.OpenConnection())
			{
				var listValidReferences = GetReferencesForQuery(metadata, reference);
				// With no supported references, 0 is returned without running the count query.
				if (listValidReferences.Count == 0)
					return 0;
				var tblReferences = GetQueryPartsForReferences(listValidReferences);
				
				var strSql = StringUtility.FormatInvariant(strSqlCountEntityIdsInReferenceFormat, tblReferences.First);
				return (int) conn.ExecuteScalar<long>(strSql, new object[] { "@SemanticDataKey", strId }.Concat(tblReferences.Second).ToArray());
			}
		}

		/// <summary>
		/// Tallies how many rows return each pericope key across all pericope references. A key
		/// found by three references gets 3. References without a supported data type are skipped.
		/// The logger is optional.
		/// </summary>
		internal static ReadOnlyDictionary<string, int> GetPericopeCountByKey(IConnector conn, string strSqlGetPericopeCountByKeyFormat,
		                                                                      ReadOnlyCollection<DataTypeReference> listPericopeReferences,
		                                                                      SemanticDataResourceMetadata metadata, Logger logger, params object[] aobjSqlParameters)
		{
			var dictCardinalities = new Dictionary<string, int>();
			if (logger != null)
				logger.Info("Processing pericopes.");

			foreach (var reference in listPericopeReferences)
			{
				if (logger != null)
					logger.Info(reference.ToString());

				var listValidReferences = GetReferencesForQuery(metadata, reference);
				if (listValidReferences.Count == 0)
					continue;

				var tblReferences = GetQueryPartsForReferences(listValidReferences);

				var strSql = StringUtility.FormatInvariant(strSqlGetPericopeCountByKeyFormat, tblReferences.First);
				var listPericopeKeys = conn.ExecuteReader(strSql,
				                                          aobjSqlParameters.Concat(tblReferences.Second).ToArray())
					.DisposeAfter(reader => reader.ReadToEnd(r => r.GetString(0)));

				foreach (string strPericopeKey in listPericopeKeys)
				{
					string strVal = strPericopeKey;
					if (dictCardinalities.ContainsKey(strVal))
						dictCardinalities[strVal]++;
					else
						dictCardinalities.Add(strVal, 1);
				}
			}

			return dictCardinalities.AsReadOnly();
		}

		/// <summary>
		/// Names are read and the reader is closed first, then each name is resolved through
		/// DataTypeManager's registry.
		/// </summary>
		internal static ReadOnlyCollection<DataType> GetSupportedDataTypes(Func<IConnector> fnCreateConnector)
		{
			ReadOnlyCollection<string> listDataTypeNames;
			using (var conn = fnCreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(c_strSqlGetDataTypes))
				listDataTypeNames = reader.ReadToEnd(r => r.GetString(0));
			return listDataTypeNames.Select(str => DataTypeManager.Instance.DataTypes[str]).ToList().AsReadOnly();
		}

		internal static HashSet<string> GetSupportedLanguages(Func<IConnector> fnCreateConnector)
		{
			using (var conn = fnCreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(c_strSqlGetSupportedLanguages))
				return reader.ReadToEnd(r => r.GetString(0)).ToSet();
		}

		internal static HashSet<string> GetSupportedUserLanguages(Func<IConnector> fnCreateConnector)
		{
			using (var conn = fnCreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(c_strSqlGetSupportedUserLanguages))
				return reader.ReadToEnd(r => r.GetString(0)).ToSet();
		}

		internal static string GetFallbackLanguage(Func<IConnector> fnCreateConnector)
		{
			using (var conn = fnCreateConnector())
			using (conn.OpenConnection())
				return conn.ExecuteScalar<string>(c_strSqlGetFallbackLanguage);
		}

		internal static bool TryGetQueryLanguage(LanguageName? language, SemanticDataResourceMetadata metadata, out string strLanguage)
		{
			return TryGetQueryLanguage(language, metadata.SupportedLanguages, metadata.SupportedUserLanguages, metadata.FallbackLanguage, out strLanguage);
		}

		/// <summary>
		/// Returns false only when an explicit, non-neutral language is outside
		/// setSupportedLanguages, and strLanguage still holds that language then. A null or Neutral
		/// language follows the culture rule, which checks only the user languages.
		/// </summary>
		internal static bool TryGetQueryLanguage(LanguageName? language, HashSet<string> setSupportedLanguages, HashSet<string> setSupportedUserLanguages, string strFallbackLanguage, out string strLanguage)
		{
			if (language.HasValue && (language != LanguageName.Neutral))
			{
				// If a language was specified, but it isn't supported, return false.

				strLanguage = language.Value.Language;

				if (!setSupportedLanguages.Contains(strLanguage))
					return false;
			}
			else
			{
				// Otherwise use the user's current culture if that language is
				// supported, and use the fallback otherwise.

				string strLanguageName = Globalization.Culture.Current.LanguageName.Language;
				strLanguage = setSupportedUserLanguages.Contains(strLanguageName) ? strLanguageName : strFallbackLanguage;
			}
			return true;
		}
	}
}
