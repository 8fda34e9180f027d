using System.Collections.Generic;
using System.Data;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.SemanticDataResources
{
	/// <summary>
	/// Name searches shared by the people, places and things cores. Each query's first column is the
	/// entity id and the next nTextColumns columns hold the texts that matched (null where a source
	/// did not match); the query binds @Text and @Language.
	/// </summary>
	internal static class BkResourceCoreUtility
	{
		/// <summary>
		/// The ids of the entities named by the text, in query order, each once, at most nMaxResults.
		/// </summary>
		internal static IEnumerable<long> GetEntityIdsByName(IConnector conn, string strSql, string strText, int nTextColumns,
			string strLanguage, int? nMaxResults, IWorkState state)
		{
			return DistinctIds(ReadRows(conn, strSql, nTextColumns, state, "@Text", strText, "@Language", strLanguage), nMaxResults);
		}

		/// <summary>
		/// Each entity id with each distinct text of it that matched, in query order, at most
		/// nMaxResults pairs.
		/// </summary>
		internal static IEnumerable<TupleStruct<long, string>> GetEntityIdsByNameWithMatchingText(IConnector conn, string strSql, string strText,
			int nTextColumns, string strLanguage, int? nMaxResults, IWorkState state)
		{
			return ReadRows(conn, strSql, nTextColumns, state, "@Text", strText, "@Language", strLanguage)
				.SelectMany(row => row.Second.Where(text => text != null).Select(text => TupleStruct.Create(row.First, text)))
				.Distinct()
				.Take(nMaxResults ?? int.MaxValue)
				.ToList().AsReadOnly();
		}

		/// <summary>
		/// The ids of the entities named by the text that are also named in the reference; the query's
		/// {0} is replaced by the reference condition, as for
		/// <see cref="SemanticDataResourcesUtility.GetLimitedEntityIdsInReference"/>.
		/// </summary>
		internal static IEnumerable<long> GetEntityIdsByNameInReference(IConnector conn, string strSqlFormat, SemanticDataResourceMetadata metadata,
			string strText, int nTextColumns, string strLanguage, DataTypeReference reference, int? nMaxResults, IWorkState state)
		{
			var listValidReferences = SemanticDataResourcesUtility.GetReferencesForQuery(metadata, reference);
			if (state.Canceled || listValidReferences.Count == 0)
				return ListUtility.CreateReadOnlyCollection<long>();

			var tblReferences = SemanticDataResourcesUtility.GetQueryPartsForReferences(listValidReferences);
			string strSql = StringUtility.FormatInvariant(strSqlFormat, tblReferences.First);
			var aobjParameters = new object[] { "@Text", strText, "@Language", strLanguage }.Concat(tblReferences.Second).ToArray();
			return DistinctIds(ReadRows(conn, strSql, nTextColumns, state, aobjParameters), nMaxResults);
		}

		private static System.Collections.ObjectModel.ReadOnlyCollection<TupleStruct<long, List<string>>> ReadRows(IConnector conn, string strSql, int nTextColumns, IWorkState state, params object[] aobjParameters)
		{
			return conn.ExecuteReader(strSql, aobjParameters)
				.DisposeAfter(reader => reader.ReadToEnd(state, r => TupleStruct.Create(r.GetInt64(0),
					Enumerable.Range(1, nTextColumns).Select(n => r.IsDBNull(n) ? null : r.GetString(n)).ToList())));
		}

		private static IEnumerable<long> DistinctIds(IEnumerable<TupleStruct<long, List<string>>> seqRows, int? nMaxResults)
		{
			return seqRows.Select(row => row.First).Distinct().Take(nMaxResults ?? int.MaxValue).ToList().AsReadOnly();
		}
	}
}
