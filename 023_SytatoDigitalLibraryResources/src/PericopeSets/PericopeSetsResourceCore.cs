/*
 * Serves pericope sets and their pericopes from the pericopesets.db database of an encrypted
 * volume. UpdatePericopeSets reads every set once and caches two lists, which the getters fill on
 * first use. Each pericope query opens its own connector for that call. FindPericopes searches
 * either by reference or by title. A reference search converts the query reference into each set's
 * data type. A title search falls back to a similarity-ranked scan when no title contains the
 * text. ExpandBibleReferencesToPericopes turns references into pericopes, folding a reference into
 * the previous pericope when it overlaps it.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Sytato.DataTypes;
using Sytato.DataTypes.Converters;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Resources.Core;
using DataType = Sytato.DataTypes.DataType;
using Resource = Sytato.DigitalLibrary.Resource;

namespace Sytato.DigitalLibrary.Resources.PericopeSets
{
	internal sealed class PericopeSetsResourceCore : EncryptedVolumeResourceCore
	{
		/// <summary>
		/// Ordering by start and then past-end sort key returns pericopes in reading order, and
		/// distinct drops repeated rows.
		/// </summary>
		private const string c_strSqlGetPericopes = @"
			select distinct PericopeEntity.Reference, PericopeEntity.DataType, PericopeEntity.Title from PericopeEntity
			inner join PericopeSetEntity on PericopeEntity.PericopeSetId = PericopeSetEntity.Id
			where PericopeSetEntity.Key == @PericopeSetKey
			order by PericopeEntity.StartSortKey, PericopeEntity.PastEndSortKey;";

		/// <summary>
		/// {0} takes a comma list of numbered key parameters and {1} an optional "limit n". A
		/// pericope overlaps the query when it starts before the query's past-end key and ends
		/// after its start key. For a query [10,20), a pericope [20,30) is excluded because 20 &lt;
		/// 20 is false.
		/// </summary>
		private const string c_strSqlFindPericopesByReferenceFormat = @"
			select distinct PericopeEntity.Reference, PericopeEntity.DataType, PericopeEntity.Title, PericopeSetEntity.Key from PericopeEntity
			inner join PericopeSetEntity on PericopeEntity.PericopeSetId = PericopeSetEntity.Id
			where PericopeSetEntity.Key in ({0}) and PericopeEntity.DataType == @DataType and PericopeEntity.StartSortKey < @PastEndSortKey and PericopeEntity.PastEndSortKey > @StartSortKey
			order by PericopeEntity.StartSortKey, PericopeEntity.PastEndSortKey {1};";

		private const string c_strSqlFindPericopesByTitleFormat = @"
			select PericopeEntity.Reference, PericopeEntity.DataType, PericopeEntity.Title, PericopeSetEntity.Key from PericopeEntity
			inner join PericopeSetEntity on PericopeEntity.PericopeSetId = PericopeSetEntity.Id
			where PericopeSetEntity.Key in ({0}) and PericopeEntity.Title like @Title
			order by PericopeEntity.StartSortKey, PericopeEntity.PastEndSortKey {1};";

		/// <summary>
		/// Has no filter beyond the set keys; it feeds the fuzzy title fallback, which scores every
		/// pericope of the sets.
		/// </summary>
		private const string c_strSqlFindPericopesFormat = @"
			select PericopeEntity.Reference, PericopeEntity.DataType, PericopeEntity.Title, PericopeSetEntity.Key from PericopeEntity
			inner join PericopeSetEntity on PericopeEntity.PericopeSetId = PericopeSetEntity.Id
			where PericopeSetEntity.Key in ({0});";

		private const string c_strSqlGetPericopeSets = "select Key, Title, ShortTitle, Language, DataType, SourceResourceId from PericopeSetEntity;";

		/// <summary>
		/// Fallback matches whose CalculateSimilarity score falls below this value are dropped.
		/// </summary>
		private const int c_nSimilarityThreshold = 60;

		#region Member variables 

		/// <summary>
		/// Stays null until UpdatePericopeSets runs, which assigns both lists together.
		/// </summary>
		private ReadOnlyCollection<PericopeSet> m_listAllPericopeSets;
		private ReadOnlyCollection<PericopeSet> m_listThematicBiblePericopeSets;

		#endregion

		#region Public and internal properties and methods

		protected override Resource CreateShim()
		{
			return new PericopeSetsResource(this);
		}

		internal ReadOnlyCollection<PericopeSet> GetAllPericopeSets(PericopeSetsResource resPericopeSets)
		{
			// The first call loads both cached lists from the database.
			if (m_listAllPericopeSets == null)
				UpdatePericopeSets(resPericopeSets);
			return m_listAllPericopeSets;
		}

		internal ReadOnlyCollection<PericopeSet> GetThematicBiblePericopeSets(PericopeSetsResource resPericopeSets)
		{
			if (m_listThematicBiblePericopeSets == null)
				UpdatePericopeSets(resPericopeSets);
			return m_listThematicBiblePericopeSets;
		}

		internal ReadOnlyCollection<PericopeSet> GetThematicPericopeSets(
			PericopeSetsResource resPericopeSets,
			IEnumerable<DataType> seqDataTypes)
		{
			// A set qualifies when its data type is requested or its references convert to a
			// requested type. The result is rebuilt on every call, not cached.
			HashSet<DataType> setDataTypes = seqDataTypes.ToSet();
			return GetAllPericopeSets(resPericopeSets).Where(set =>
				set.IsThematic && (setDataTypes.Contains(set.DataType) || setDataTypes.Any(dt => set.DataType.CanConvertReferencesTo(dt)))).ToList().AsReadOnly();
		}

		internal ReadOnlyCollection<Pericope> GetPericopes(PericopeSet pericopeSet)
		{
			// Disposal runs in reverse order: reader, open-connection scope, then connector.
			using (IConnector conn = CreateConnector())
			using (conn.OpenConnection())
			using (IDataReader reader = conn.ExecuteReader(c_strSqlGetPericopes, "@PericopeSetKey", pericopeSet.Name))
				return reader.ReadToEnd(r => new Pericope(r.GetValue<byte[]>(0), r.GetValue<string>(1), r.GetValue<string>(2), pericopeSet)).ToList().AsReadOnly();
		}

		internal ReadOnlyCollection<Pericope> FindPericopes(
			IEnumerable<PericopeSet> seqPericopeSets,
			PericopeQuery pericopeQuery)
		{
			// A null MaxResults means unlimited, and Int32.MaxValue is also the signal to omit the
			// SQL limit clause.
			int nMaxResults = pericopeQuery.MaxResults ?? Int32.MaxValue;
			// Neutral language keeps all sets; otherwise only the Language part of each set's
			// LanguageName is compared.
			IEnumerable<PericopeSet> seqMatch = pericopeQuery.Language == LanguageName.Neutral ? seqPericopeSets : seqPericopeSets.Where(x => x.Language.Language == pericopeQuery.Language.Language);
			string[] arrNames = seqMatch.Select(x => x.Name).ToArray();
			// Returning early avoids a database round trip and an empty "in ()" list.
			if (arrNames.Length == 0)
				return Enumerable.Empty<Pericope>().ToList().AsReadOnly();

			ReadOnlyCollection<Pericope> result;

			if (pericopeQuery.Reference != null)
			{
				// Search by reference

				using (IConnector conn = CreateConnector())
				using (conn.OpenConnection())
					result = seqMatch.GroupBy(x => x.DataType).OrderByDescending(groupDT => (object) pericopeQuery.Reference.DataType == (object) groupDT.Key).SelectMany(groupDT =>
					{
						// A same-type group uses the reference as is. A convertible type may yield
						// several converted references. Any other group contributes nothing.
						IEnumerable<DataTypeReference> seqReferences =
							(object) pericopeQuery.Reference.DataType == (object) groupDT.Key
								? Enumerable.Repeat(pericopeQuery.Reference, 1)
								: pericopeQuery.Reference.DataType.CanConvertTo(groupDT.Key) ? pericopeQuery.Reference.ConvertTo(groupDT.Key) : Enumerable.Empty<DataTypeReference>();

						// One query runs per reference, with @PericopeSetKey0..n bound to the
						// group's set names in placeholder order. DisposeAfter closes each reader
						// once its rows are read. Column 3, the set key, maps each row back to its
						// PericopeSet by name.
						return seqReferences.SelectMany(
							dtr => conn.ExecuteReader(
								Sytato.Utility.StringUtility.FormatInvariant(
									c_strSqlFindPericopesByReferenceFormat,
									groupDT.Select((x, n) => Sytato.Utility.StringUtility.FormatInvariant("@PericopeSetKey{0}", n)).Join(", "),
									nMaxResults == Int32.MaxValue ? String.Empty : Sytato.Utility.StringUtility.FormatInvariant("limit {0}", nMaxResults)),
								groupDT.SelectMany((x, n) => new object[] { Sytato.Utility.StringUtility.FormatInvariant("@PericopeSetKey{0}", n), x.Name }).Concat(
									new object[]  { "@DataType", dtr.DataType.Name, "@PastEndSortKey", dtr.GetPastEndSortKey(), "@StartSortKey", dtr.GetStartSortKey() }).ToArray())
							.DisposeAfter(reader => reader.ReadToEnd(r => new Pericope(r.GetValue<byte[]>(0), r.GetValue<string>(1), r.GetValue<string>(2), seqPericopeSets.First(pericopeSet => pericopeSet.Name == r.GetValue<string>(3)))).ToList().AsReadOnly())).Take(nMaxResults).ToList();
					}).Take(nMaxResults).ToList().AsReadOnly();
			}
			else
			{
				// Search by title

				using (IConnector conn = CreateConnector())
				using (conn.OpenConnection())
				{
					// The SQL limit applies before Distinct, so duplicates removed here can leave
					// fewer than MaxResults rows.
					result = conn.ExecuteReader(Sytato.Utility.StringUtility.FormatInvariant(c_strSqlFindPericopesByTitleFormat, arrNames.Select((x, n) => Sytato.Utility.StringUtility.FormatInvariant("@PericopeSetKey{0}", n)).Join(", "), nMaxResults == Int32.MaxValue ? String.Empty : Sytato.Utility.StringUtility.FormatInvariant("limit {0}", nMaxResults)),
						arrNames.SelectMany((x, n) => new[] { Sytato.Utility.StringUtility.FormatInvariant("@PericopeSetKey{0}", n), x }).Concat(new object[] { "@Title", "%" + pericopeQuery.Title + "%" }).ToArray()).DisposeAfter(reader => reader.ReadToEnd(r => new Pericope(r.GetValue<byte[]>(0), r.GetValue<string>(1), r.GetValue<string>(2), seqPericopeSets.First(pericopeSet => pericopeSet.Name == r.GetValue<string>(3))))
							.ToList()).Distinct().ToList().AsReadOnly();

					// When no title contains the text, every pericope of the matched sets is
					// loaded and its title is scored against the query.
					if (result.Count == 0)
					{
						// Results are sorted by similarity, highest first, with ties broken
						// bytewise by start and then past-end sort key. Take runs after sorting,
						// so the best matches survive. Distinct on the anonymous type compares
						// both Pericope and Similarity.
						result = conn.ExecuteReader(
							Sytato.Utility.StringUtility.FormatInvariant(
								c_strSqlFindPericopesFormat,
								arrNames.Select((x, n) => Sytato.Utility.StringUtility.FormatInvariant("@PericopeSetKey{0}", n)).Join(", ")),
							arrNames.SelectMany((x, n) => new[] {
								Sytato.Utility.StringUtility.FormatInvariant("@PericopeSetKey{0}", n), x }).ToArray())
							.DisposeAfter(reader => reader.ReadToEnd(r => new Pericope(r.GetValue<byte[]>(0), r.GetValue<string>(1), r.GetValue<string>(2), seqPericopeSets.First(pericopeSet => pericopeSet.Name == r.GetValue<string>(3))))
							.ToList())
							.Select(pericope => new
							{
								Pericope = pericope,
								Similarity = pericopeQuery.Title.CalculateSimilarity(pericope.Title)
							})
							.Where(x => x.Similarity >= c_nSimilarityThreshold)
							.Distinct().OrderByDescending(x => x.Similarity)
							.ThenBy(x => x.Pericope.Reference.GetStartSortKey(), ArrayUtility.CreateComparer<byte>())
							.ThenBy(x => x.Pericope.Reference.GetPastEndSortKey(), ArrayUtility.CreateComparer<byte>())
							.Take(nMaxResults)
							.Select(x => x.Pericope).ToList().AsReadOnly();
					}
				}
			}
			return result;
		}

		internal ReadOnlyCollection<PericopeOrReference> ExpandBibleReferencesToPericopes(
			PericopeSet pericopeSet, IEnumerable<DataTypeReference> seqReferences, IWorkState state)
		{
			// Each entry holds a pericope, a reference, or a pericope paired with the reference
			// that selected it.
			List<PericopeOrReference> listResult = new List<PericopeOrReference>();
			DataType dtPericopeSet = pericopeSet.DataType;
			// References that cannot be converted to the set's data type are skipped. Each
			// converted one is cast to BibleReference.
			foreach (BibleReference bibleReference in seqReferences.ConvertToOrOmit(dtPericopeSet))
			{
				List<Pericope> listPericopes;
				PericopeOrReference lastResult = listResult.Count == 0 ? null : listResult.Last();
				// A reference lying wholly inside the last added pericope adds nothing and clears
				// that entry's Reference, so the entry stands for the whole pericope. For example,
				// John 3:16 after a John 3:1-21 pericope is absorbed.
				if (lastResult != null && lastResult.Pericope != null && bibleReference.CompareToRange(lastResult.Pericope.Reference).IsSubset)
				{
					lastResult.Reference = null;
					continue;
				}

				// A separate connection is opened for every reference.
				using (IConnector conn = CreateConnector())
				using (conn.OpenConnection())
				using (IDataReader reader = conn.ExecuteReader("select pe.Reference, pe.Title from PericopeEntity pe join PericopeSetEntity pse on pe.PericopeSetId = pse.Id where pse.Key = @PericopeSet and pe.DataType = @DataType and pe.StartSortKey < @PastEndSortKey and pe.PastEndSortKey > @StartSortKey order by pe.StartSortKey", "@DataType", dtPericopeSet.Name, "@PericopeSet", pericopeSet.Name, "@StartSortKey", bibleReference.GetStartSortKey(), "@PastEndSortKey", bibleReference.GetPastEndSortKey()))
					listPericopes = reader.ReadToEnd(r => new Pericope(r.GetValue<byte[]>(0), dtPericopeSet, r.GetValue<string>(1), pericopeSet)).ToList();

				// If the previous pericope appears again, it is removed from the new list so it is
				// not duplicated, and the previous entry loses its reference.
				if (lastResult != null && lastResult.Pericope != null)
				{
					if (listPericopes.RemoveWhere(x => x.Reference == lastResult.Pericope.Reference) > 0)
						lastResult.Reference = null;
				}

				// No overlapping pericope leaves the reference on its own. A single verse pairs
				// the last overlapping pericope with that verse. A range adds each overlapping
				// pericope without a reference.
				if (listPericopes.Count == 0)
					listResult.Add(new PericopeOrReference() { Reference = bibleReference });
				else if (bibleReference.FirstVerse == bibleReference.LastVerse)
					listResult.Add(new PericopeOrReference() { Pericope = listPericopes.Last(), Reference = bibleReference });
				else
					listResult.AddRange(listPericopes.Select(pericope => new PericopeOrReference() { Pericope = pericope }));
			}

			return listResult.AsReadOnly();
		}

		internal void UpdatePericopeSets(PericopeSetsResource resPericopeSets)
		{
			// Both caches are replaced on every call, and each PericopeSet keeps the given
			// resource.
			using (IConnector conn = CreateConnector())
			using (conn.OpenConnection())
			using (IDataReader reader = conn.ExecuteReader(c_strSqlGetPericopeSets))
				m_listAllPericopeSets = reader.ReadToEnd(r => new PericopeSet(r.GetValue<string>(0), r.GetValue<string>(1), r.GetValue<string>(2), r.GetValue<string>(3), r.GetValue<string>(4), r.GetValue<string>(5), resPericopeSets)).ToList().AsReadOnly();

			// The thematic Bible subset is derived from the full list rather than queried
			// separately.
			m_listThematicBiblePericopeSets = m_listAllPericopeSets.Where(x => x.IsThematic && x.DataType is BibleDataType).ToList().AsReadOnly();
		}

		#endregion Public and internal properties and methods

		#region Constructors

		internal PericopeSetsResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			SetDatabaseName("pericopesets.db");
		}

		#endregion Constructors
	}
}
