/*
 * Reads an interlinear database stored in an encrypted volume, made of lines (tiers of
 * annotation), fragments, segments keyed by word number, and per-line segment values. A map from
 * database line id to line info is built lazily from the Lines table. The fragment, lemma,
 * surface-text and search methods share that map to translate LineId columns and to pick lines by
 * data type or language. Most methods open their own connector and connection, run parameterized
 * SQL whose in-clauses come from a helper, and turn stored byte arrays back into word number or
 * data type references. Methods given a work state stop reading once it is canceled and return
 * null or an empty result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Interlinear;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.InterlinearDatabase
{
	/// <summary>
	/// Resource core over an encrypted volume; CreateShim hands out an InterlinearDatabaseResource
	/// wrapping this instance.
	/// </summary>
	internal sealed class InterlinearDatabaseResourceCore : EncryptedVolumeResourceCore
	{
		/// <summary>
		/// Filled on first access by GetDatabaseLineIdToLine; ExecutionAndPublication makes
		/// concurrent first callers run the Lines query once and share one dictionary.
		/// </summary>
		private readonly Lazy<ReadOnlyDictionary<long, InterlinearDatabaseLineInfo>> m_databaseLineIdToLine;

		internal InterlinearDatabaseResourceCore(EncryptedVolume volume) : base(volume)
		{
			SetDatabaseName("interlinear.db");
			// Only the factory is stored here, so the constructor itself opens no connection; the
			// Lines query runs on the first Value access.
			m_databaseLineIdToLine = new Lazy<ReadOnlyDictionary<long, InterlinearDatabaseLineInfo>>(GetDatabaseLineIdToLine, LazyThreadSafetyMode.ExecutionAndPublication);
		}

		protected override Resource CreateShim()
		{
			return new InterlinearDatabaseResource(this);
		}

		/// <summary>
		/// Reads DataTypeName from the first FragmentInfo row, so every fragment reference is
		/// decoded with that one type; the looked-up type is kept in m_fragmentDataType and later
		/// reads skip the query.
		/// </summary>
		public DataType FragmentDataType
		{
			get
			{
				if (m_fragmentDataType == null)
				{
					using (IConnector connector = CreateConnector())
					using (connector.OpenConnection())
					{
						string dataTypeName = connector.ExecuteScalar<string>("select DataTypeName from FragmentInfo limit 1;");
						m_fragmentDataType = DataTypeManager.Instance.DataTypes[dataTypeName];
					}
				}
				return m_fragmentDataType;
			}
		}

		public ReadOnlyCollection<InterlinearDatabaseLineInfo> GetLineInfos()
		{
			// Sorted by database line id and copied into a new list, so callers get a stable order
			// rather than dictionary enumeration order.
			return m_databaseLineIdToLine.Value.OrderBy(x => x.Key).Select(x => x.Value).ToList().AsReadOnly();
		}

		public ReadOnlyCollection<WordNumberReference> GetFirstWordNumbersInFragments(ReadOnlyCollection<DataTypeReference> references)
		{
			// No reference matches no fragment (and would give the invalid "where ()").
			if (references.Count == 0)
				return new List<WordNumberReference>().AsReadOnly();

			string whereClause;
			object[] namesAndValues;
			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
			{
				// One overlap test per reference, joined with ") or (" and closed by the
				// parentheses in the select text. A fragment matches when its half-open key range
				// intersects the reference's. Example: reference keys 10 to 20 against a fragment
				// from 15 to 30 gives 10 < 30 and 20 > 15, a match. A fragment from 20 to 30 fails
				// 20 > 20.
				whereClause = StringUtility.Join(references.Select((reference, index) => StringUtility.FormatInvariant(@"@StartSortKey{0} < PastEndSortKey and @PastEndSortKey{0} > StartSortKey", index)), ") or (");
				// Flat name/value pairs, four entries per reference, whose indexed names line up
				// with the @StartSortKey{n} and @PastEndSortKey{n} placeholders above.
				namesAndValues = references.SelectMany((reference, index) => EnumerableUtility.Enumerate<object>(StringUtility.FormatInvariant("StartSortKey{0}", index), reference.GetStartSortKey(), StringUtility.FormatInvariant("PastEndSortKey{0}", index), reference.GetPastEndSortKey())).ToArray();
				// Each Fragments row is read once however many references it overlaps, and
				// ordering by Id returns fragments in stored order.
				var wordNumbers = connector.ExecuteReader(StringUtility.FormatInvariant("select FirstWordNumber from Fragments where ({0}) order by Id;", whereClause), namesAndValues).DisposeAfter(reader => DataReaderUtility.ReadToEnd(reader, record => InterlinearDatabaseUtility.LoadWordNumberReference(DataReaderUtility.GetValue<byte[]>(record, 0))));
				return wordNumbers.AsReadOnly();
			}
		}

		/// <summary>
		/// Collects every word whose value on one of the given lines equals the given word's value
		/// on that same line. The given word's own row matches too, so it is included in the
		/// result.
		/// </summary>
		public ReadOnlyCollection<WordNumberReference> GetWordNumbersWithMatchingValues(WordNumberReference wordNumber, ReadOnlyCollection<int> lineIds, CaseSensitivity caseSensitivity, ReadOnlyCollection<StringFolding> stringFoldings, IWorkState state)
		{
			List<WordNumberReference> wordNumbers = new List<WordNumberReference>();
			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
			{
				byte[] wordNumberBytes = wordNumber.SaveToBytes();
				// With foldings, candidates are first narrowed by the stored FoldedValueId and
				// then rechecked as strings; without them, raw value bytes are compared.
				if (!stringFoldings.IsNullOrEmpty())
				{
					foreach (int lineId in lineIds)
					{
						var matchingValuesAndFoldedStringIds = connector.ExecuteReader("select sd.Value, sd.FoldedValueId from SegmentData sd join Segments s on sd.SegmentId = s.Id where s.WordNumber = @WordNumber and sd.LineId = @LineId;", "WordNumber", wordNumberBytes, "LineId", lineId).DisposeAfter(reader => reader.ReadToEnd(record => new { Value = InterlinearDatabaseUtility.Encoding.GetString(record.GetValue<byte[]>(0)), FoldedValueId = record.GetValue<int>(1) }));
						FoldedStringCache foldedStringCache = new FoldedStringCache(caseSensitivity, stringFoldings);
						foreach (var key in matchingValuesAndFoldedStringIds)
						{
							// Rows sharing a FoldedValueId are only candidates: AreEquivalent
							// rechecks each decoded value against the source value using the
							// requested case sensitivity and foldings, and drops those that
							// differ. Passing state lets cancellation end the read early.
							wordNumbers.AddRange(connector.ExecuteReader("select sd.Value, s.WordNumber from SegmentData sd join Segments s on sd.SegmentId = s.Id where sd.FoldedValueId = @FoldedValueId and sd.LineId = @LineId;", "FoldedValueId", key.FoldedValueId, "LineId", lineId).DisposeAfter(reader => reader.ReadToEnd(state, record => new { Value = InterlinearDatabaseUtility.Encoding.GetString(record.GetValue<byte[]>(0)), WordNumber = record.GetValue<byte[]>(1) })).Where(candidate => foldedStringCache.AreEquivalent(candidate.Value, key.Value)).Select(x => InterlinearDatabaseUtility.LoadWordNumberReference(x.WordNumber)));
						}
					}
				}
				else
				{
					foreach (int lineId in lineIds)
					{
						ReadOnlyCollection<byte[]> values = connector.ExecuteReader("select sd.Value from SegmentData sd join Segments s on sd.SegmentId = s.Id where s.WordNumber = @WordNumber and sd.LineId = @LineId;", "WordNumber", wordNumberBytes, "LineId", lineId).DisposeAfter(reader => reader.ReadToEnd(record => record.GetValue<byte[]>(0)));
						foreach (byte[] value in values)
						{
							// Exact path: a word matches only when its stored bytes on this line
							// are identical to one of the source word's values.
							wordNumbers.AddRange(connector.ExecuteReader("select s.WordNumber from SegmentData sd join Segments s on sd.SegmentId = s.Id where sd.Value = @Value and sd.LineId = @LineId;", "Value", value, "LineId", lineId).DisposeAfter(reader => reader.ReadToEnd(state, record => InterlinearDatabaseUtility.LoadWordNumberReference(record.GetValue<byte[]>(0)))));
						}
					}
				}
			}
			// A word can match through several lines or values, so duplicates are removed; after
			// cancellation the partial list is discarded and an empty collection returned.
			return !state.Canceled ? wordNumbers.Distinct().ToReadOnlyCollection() : ListUtility.CreateReadOnlyCollection<WordNumberReference>();
		}

		/// <summary>
		/// Maps words to the first word of each fragment containing them; distinct collapses
		/// several words from one fragment into one entry, ordered by fragment Id.
		/// </summary>
		public ReadOnlyCollection<WordNumberReference> GetFirstWordNumbersInFragments(ReadOnlyCollection<WordNumberReference> wordNumbers)
		{
			string whereClause;
			object[] namesAndValues;
			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
			{
				// Builds the placeholder list for the in-clause and its name/value parameters from
				// each word number's saved bytes.
				InterlinearDatabaseUtility.GetValueInClauseAndParameters(wordNumbers, "WordNumber", x => x.SaveToBytes(), out whereClause, out namesAndValues);
				var firstWordNumbers = connector.ExecuteReader(StringUtility.FormatInvariant("select distinct FirstWordNumber from Fragments f join Segments s on f.Id = s.FragmentId where s.WordNumber in ({0}) order by f.Id;", whereClause), namesAndValues).DisposeAfter(reader => DataReaderUtility.ReadToEnd(reader, record => InterlinearDatabaseUtility.LoadWordNumberReference(DataReaderUtility.GetValue<byte[]>(record, 0))));
				return firstWordNumbers.AsReadOnly();
			}
		}

		/// <summary>
		/// Finds the fragment through one of its words, loads its segments in Id order, then fills
		/// each segment's data from SegmentData and MergedSegmentData for the requested lines.
		/// Returns null if canceled at any checkpoint.
		/// </summary>
		public InterlinearDatabaseFragment GetFragment(WordNumberReference wordNumberInFragment, IEnumerable<InterlinearDatabaseLineInfo> lines, IWorkState state)
		{
			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
			{
				DataTypeReference fragmentReference;
				long? fragmentId;
				fragmentReference = DoGetReferenceForWordNumber(wordNumberInFragment, connector, out fragmentId);
				Dictionary<long, List<InterlinearDatabaseSegmentData>> segmentDatas = new Dictionary<long, List<InterlinearDatabaseSegmentData>>();
				ReadOnlyCollection<InterlinearDatabaseSegment> segments;
				using (IDataReader fragmentDataReader = connector.ExecuteReader("select Id, WordNumber from Segments where FragmentId = @FragmentId order by Id;", "FragmentId", fragmentId))
				{
					segments = fragmentDataReader.ReadToEnd(state, segmentRecord =>
					{
						long segmentId = segmentRecord.GetInt64(0);
						WordNumberReference wordNumber = InterlinearDatabaseUtility.LoadWordNumberReference(segmentRecord.GetValue<byte[]>(1));
						List<InterlinearDatabaseSegmentData> segmentDataList = new List<InterlinearDatabaseSegmentData>();
						// The list is registered by segment id and wrapped read-only inside the
						// segment, so the adds in the two loops below show up in the returned
						// segments without rebuilding them.
						segmentDatas.Add(segmentId, segmentDataList);
						return new InterlinearDatabaseSegment(wordNumber, segmentDataList.AsReadOnly());
					});
				}
				if (state.Canceled)
					return null;

				List<int> requestedLineIds = lines.Select(line => line.DatabaseLineId).ToList();
				string requestedLineIdsList = requestedLineIds.Count == m_databaseLineIdToLine.Value.Count ? null : StringUtility.Join(requestedLineIds.Select(x => x.ToString(CultureInfo.InvariantCulture)), ",");
				if (state.Canceled)
					return null;

				using (IDataReader dataReader = connector.ExecuteReader(StringUtility.FormatInvariant(@"select SegmentId, LineId, Value from SegmentData where FragmentId = @FragmentId{0} order by Id;", requestedLineIdsList == null ? "" : StringUtility.FormatInvariant(" and LineId in ({0})", requestedLineIdsList)), "FragmentId", fragmentId))
				{
					while (dataReader.Read() && !state.Canceled)
					{
						long segmentId = dataReader.GetInt64(0);
						long lineId = dataReader.GetInt64(1);
						byte[] value = DataReaderUtility.GetValue<byte[]>(dataReader, 2);
						// Rows come in SegmentData Id order, so each segment's values keep their
						// stored order; the line id is resolved through the shared map.
						segmentDatas[segmentId].Add(new InterlinearDatabaseSegmentData(m_databaseLineIdToLine.Value[lineId], value));
					}
				}
				if (state.Canceled)
					return null;

				// Merged data is joined to the segment where it starts. Each row adds, to its own
				// SegmentId, an entry holding that start segment's word number instead of a value.
				using (IDataReader mergedDataReader = connector.ExecuteReader(StringUtility.FormatInvariant(@"select SegmentId, LineId, WordNumber from MergedSegmentData msd join Segments s on msd.StartSegmentId = s.Id where msd.FragmentId = @FragmentId{0};", requestedLineIdsList == null ? "" : StringUtility.FormatInvariant(" and msd.LineId in ({0})", requestedLineIdsList)), "FragmentId", fragmentId))
				{
					while (mergedDataReader.Read() && !state.Canceled)
					{
						long segmentId = mergedDataReader.GetInt64(0);
						long lineId = mergedDataReader.GetInt64(1);
						WordNumberReference wordNumber = InterlinearDatabaseUtility.LoadWordNumberReference(DataReaderUtility.GetValue<byte[]>(mergedDataReader, 2));
						segmentDatas[segmentId].Add(new InterlinearDatabaseSegmentData(m_databaseLineIdToLine.Value[lineId], wordNumber));
					}
				}
				if (state.Canceled)
					return null;

				// The fragment reference may be null when DoGetReferenceForWordNumber found no
				// fragment id or could not load one.
				return new InterlinearDatabaseFragment(fragmentReference, segments);
			}
		}

		/// <summary>
		/// Raw stored values of one word on one line; a word may have several rows on a line, so a
		/// collection is returned.
		/// </summary>
		internal ReadOnlyCollection<byte[]> GetSegmentValues(WordNumberReference wordNumber, InterlinearDatabaseLineInfo line)
		{
			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
			using (IDataReader reader = connector.ExecuteReader("select sd.Value from SegmentData sd join Segments s on sd.SegmentId = s.Id where s.WordNumber = @WordNumber and sd.LineId = @LineId;", "WordNumber", wordNumber.SaveToBytes(), "LineId", line.DatabaseLineId))
			{
				return reader.ReadToEnd(record => record.GetValue<byte[]>(0));
			}
		}

		/// <summary>
		/// Returns the given words re-sorted into Segments Id order. Words absent from Segments
		/// drop out, and a word stored in several segments appears once per row.
		/// </summary>
		public ReadOnlyCollection<WordNumberReference> GetOrderedWordNumbers(IEnumerable<WordNumberReference> wordNumbers)
		{
			string whereClause;
			object[] namesAndValues;
			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
			{
				InterlinearDatabaseUtility.GetValueInClauseAndParameters(wordNumbers, "WordNumber", x => x.SaveToBytes(), out whereClause, out namesAndValues);
				var wordNumbersInOrder = connector.ExecuteReader(StringUtility.FormatInvariant("select WordNumber from Segments where WordNumber in ({0}) order by Id;", whereClause), namesAndValues).DisposeAfter(reader => DataReaderUtility.ReadToEnd(reader, record => InterlinearDatabaseUtility.LoadWordNumberReference(record.GetValue<byte[]>(0))));
				return wordNumbersInOrder;
			}
		}

		/// <summary>
		/// All words of the fragment that contains the given word, in segment order; EmptyIfNull
		/// substitutes an empty collection for a null result.
		/// </summary>
		public ReadOnlyCollection<WordNumberReference> GetOrderedWordNumbersInFragment(WordNumberReference wordNumberInFragment)
		{
			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
			{
				long? fragmentId;
				DoGetReferenceForWordNumber(wordNumberInFragment, connector, out fragmentId);
				var wordNumbers = connector.ExecuteReader("select WordNumber from Segments where FragmentId = @FragmentId order by Id;", "FragmentId", fragmentId).DisposeAfter(reader => DataReaderUtility.ReadToEnd(reader, record => InterlinearDatabaseUtility.LoadWordNumberReference(record.GetValue<byte[]>(0))));
				return wordNumbers.EmptyIfNull();
			}
		}

		public DataTypeReference GetReferenceForWordNumber(WordNumberReference wordNumber)
		{
			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
			{
				long? fragmentId;
				return DoGetReferenceForWordNumber(wordNumber, connector, out fragmentId);
			}
		}

		/// <summary>
		/// Also hands back the fragment id so callers can run their own queries on the same open
		/// connection. Returns a null reference when no fragment id was read.
		/// </summary>
		private DataTypeReference DoGetReferenceForWordNumber(WordNumberReference wordNumber, IConnector conn, out long? fragmentId)
		{
			// With limit 1, a word found in several segments resolves to the fragment of the first
			// row returned.
			fragmentId = conn.ExecuteScalar<long?>("select FragmentId from Segments where WordNumber = @WordNumber limit 1;", "WordNumber", wordNumber.SaveToBytes());
			if (!fragmentId.HasValue)
			{
				return null;
			}
			// Reading FragmentDataType here may open its own connection the first time it runs.
			DataTypeReference fragmentReference = DataTypeUtility.TryLoadReference(FragmentDataType, conn.ExecuteScalar<byte[]>("select Reference from Fragments where Id = @Id limit 1;", "Id", fragmentId));
			return fragmentReference;
		}

		/// <summary>
		/// Lemma lines are those whose data type is the shared lemma type. If there are none, an
		/// empty collection is returned without opening a connection.
		/// </summary>
		public ReadOnlyCollection<LemmaReference> GetLemmas(WordNumberReference wordNumber)
		{
			List<long> lineIds = m_databaseLineIdToLine.Value.Where(kvp => kvp.Value.DataType == s_lemmaDataType).Select(kvp => kvp.Key).ToList();
			if (lineIds.Count == 0)
			{
				return ListUtility.CreateReadOnlyCollection<LemmaReference>();
			}
			// Line ids are inlined as invariant-culture integers; only the word number is passed
			// as a parameter.
			string lineIdsClause = StringUtility.Join(lineIds.Select(x => x.ToString(CultureInfo.InvariantCulture)), ",");

			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
			using (IDataReader valuesReader = connector.ExecuteReader(StringUtility.FormatInvariant("select sd.Value from SegmentData sd join Segments s on sd.SegmentId = s.Id where s.WordNumber = @WordNumber and sd.LineId in ({0});", lineIdsClause), "WordNumber", wordNumber.SaveToBytes()))
			{
				return valuesReader.ReadToEnd(record => s_lemmaDataType.LoadReference(record.GetValue<byte[]>(0)));
			}
		}

		/// <summary>
		/// Returns the language of the first surface-text line that has data for this word, or null
		/// if no surface-text line exists or none has a row.
		/// </summary>
		internal LanguageName? GetSurfaceTextLanguage(WordNumberReference wordNumber)
		{
			ReadOnlyCollection<InterlinearDatabaseLineInfo> surfaceTextLines = GetSurfaceTextLines();
			if (surfaceTextLines.Count == 0)
			{
				return null;
			}

			string lineIdsClause = StringUtility.Join(surfaceTextLines.Select(x => x.DatabaseLineId.ToString(CultureInfo.InvariantCulture)), ",");

			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
			{
				long? surfaceTextLineId = connector.ExecuteScalar<long?>(StringUtility.FormatInvariant(@"
					select sd.LineId
					from SegmentData sd
					join Segments s on sd.SegmentId = s.Id
					where s.WordNumber = @WordNumber and sd.LineId in ({0})
					limit 1;", lineIdsClause), "WordNumber", wordNumber.SaveToBytes());
				// The id came from the in-clause built from surfaceTextLines, so First finds its
				// line info.
				return (surfaceTextLineId == null) ? null : surfaceTextLines.First(x => x.DatabaseLineId == surfaceTextLineId.Value).Language;
			}
		}

		/// <summary>
		/// True as soon as one surface-text value contains a character that is not punctuation: ","
		/// does not count, "a," does. An empty value passes All and so counts as punctuation-only.
		/// </summary>
		public bool AnyHaveNonPunctuationSurfaceText(ReadOnlyCollection<WordNumberReference> wordNumbers)
		{
			ReadOnlyCollection<InterlinearDatabaseLineInfo> surfaceTextLines = GetSurfaceTextLines();
			if (surfaceTextLines.Count == 0)
			{
				return false;
			}

			string lineIdsClause = StringUtility.Join(surfaceTextLines.Select(x => x.DatabaseLineId.ToString(CultureInfo.InvariantCulture)), ",");

			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
			{
				string whereClause;
				object[] namesAndValues;
				InterlinearDatabaseUtility.GetValueInClauseAndParameters(wordNumbers, "WordNumber", x => x.SaveToBytes(), out whereClause, out namesAndValues);
				using (IDataReader valuesReader = connector.ExecuteReader(StringUtility.FormatInvariant(@"
				select sd.Value
				from SegmentData sd
				join Segments s on sd.SegmentId = s.Id
				where s.WordNumber in ({0}) and sd.LineId in ({1})", whereClause, lineIdsClause), namesAndValues))
				{
					bool anyMatch = false;
                    while (valuesReader.Read())
					{
						string value = InterlinearDatabaseUtility.Encoding.GetString(valuesReader.GetValue<byte[]>(0));
						if (!value.All(char.IsPunctuation))
						{
							anyMatch = true;
							break;
						}
					}
					return anyMatch;
				}
			}
		}

		/// <summary>
		/// Per line, tests each stored ValueCount against count: Fewer uses &lt;=, every other kind
		/// uses &gt;=. Example: count 2, kind Fewer, a row with ValueCount 1 gives 1 &lt;= 2, true.
		/// Stops at the first true; empty lines give false.
		/// </summary>
		public bool AnyOccur(ReadOnlyCollection<WordNumberReference> wordNumbers, ReadOnlyCollection<InterlinearDatabaseLineInfo> lines, int count, InterlinearCompleteOccurrenceKind kind)
		{
			bool result = false;
			List<int> lineIds = lines.Select(x => x.DatabaseLineId).ToList();
			string operatorText = (kind == InterlinearCompleteOccurrenceKind.Fewer) ? "<=" : ">=";
			string whereClause;
			object[] wordNumberNamesAndBytes;
			InterlinearDatabaseUtility.GetValueInClauseAndParameters(wordNumbers, "WordNumber", x => x.SaveToBytes(), out whereClause, out wordNumberNamesAndBytes);
			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
			{
				foreach (int lineId in lineIds)
				{
					using (IDataReader reader = connector.ExecuteReader(StringUtility.FormatInvariant(@"
						select sd.ValueCount {0} @Count
						from SegmentData sd
						join Segments s on sd.SegmentId = s.Id
						where s.WordNumber in ({1}) and sd.LineId = @LineId;
						", operatorText, whereClause), wordNumberNamesAndBytes.Concat(new object[] { "Count", count, "LineId", lineId }).ToArray()))
					{
						while (reader.Read())
						{
							if (reader.GetBoolean(0))
							{
								result = true;
								break;
							}
						}
						if (result)
							break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Each line's data type is cast to MorphDataType, and the query text is resolved to
		/// references for it. Lines whose query yields no references are skipped without a database
		/// query.
		/// </summary>
		internal bool AnyMorphMatch(ReadOnlyCollection<WordNumberReference> wordNumbers, ReadOnlyCollection<InterlinearDatabaseLineInfo> lines, string queryText)
		{
			bool result = false;
			string whereClause;
			object[] wordNumberNamesAndBytes;
			InterlinearDatabaseUtility.GetValueInClauseAndParameters(wordNumbers, "WordNumber", x => x.SaveToBytes(), out whereClause, out wordNumberNamesAndBytes);
			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
			{
				foreach (var line in lines)
				{
					MorphDataType dataType = (MorphDataType) line.DataType;
					var matchingReferences = InterlinearDatabaseUtility.GetQueryReferences(dataType, queryText);
					if (0 != matchingReferences.Count)
					{
						using (IDataReader reader = connector.ExecuteReader(StringUtility.FormatInvariant(@"
						select distinct Value
						from SegmentData sd
						join Segments s on sd.SegmentId = s.Id
						where s.WordNumber in ({0}) and sd.LineId = @LineId;
						", whereClause), wordNumberNamesAndBytes.Concat(new object[] { "LineId", line.DatabaseLineId }).ToArray()))
						{
							// result is overwritten per line, but the loop breaks on true, so a
							// match found on any line is what gets returned.
							result = matchingReferences.AnyIntersect(reader, record => DataTypeUtility.TryLoadReference(dataType, record.GetValue<byte[]>(0)));
							if (result)
								break;
						}
					}
				}
			}
			return result;
		}

		private ReadOnlyCollection<InterlinearDatabaseLineInfo> GetSurfaceTextLines()
		{
			// if we didn't audit the interface impl properly, this can choose more than one surface text line--it needs to choose just one consistently if we're to compare two sets of references to see if they overlap
			List<InterlinearDatabaseLineInfo> candidates = m_databaseLineIdToLine.Value.OrderBy(x => x.Key).Select(x => x.Value).Where(x => x.Language != null).ToList();
			if (candidates.Count == 0)
			{
				return ListUtility.CreateReadOnlyCollection<InterlinearDatabaseLineInfo>();
			}
			string surfaceTextLineName = candidates[0].Name;
			ReadOnlyCollection<InterlinearDatabaseLineInfo> surfaceTextLines = candidates.Take(1).Concat(candidates.Skip(1).Where(x => x.Name == surfaceTextLineName)).ToReadOnlyCollection();
			return surfaceTextLines;
		}

		/// <summary>
		/// Factory for the lazy map. Null Language or DataTypeName columns leave those fields null,
		/// the id is narrowed to int for the line info, and a duplicate id makes Dictionary.Add
		/// throw.
		/// </summary>
		private ReadOnlyDictionary<long, InterlinearDatabaseLineInfo> GetDatabaseLineIdToLine()
		{
			Dictionary<long, InterlinearDatabaseLineInfo> mutableMap = new Dictionary<long, InterlinearDatabaseLineInfo>();
			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
			using (IDataReader reader = connector.ExecuteReader("select Id, Name, Language, DataTypeName from Lines;"))
			{
				while (reader.Read())
				{
					long lineId = reader.GetInt64(0);
					string name = reader.GetString(1);
					string languageString = DataReaderUtility.GetValue<string>(reader, 2);
					LanguageName? language = (languageString == null) ? default(LanguageName?) : new LanguageName(languageString);
					string dataTypeNameString = DataReaderUtility.GetValue<string>(reader, 3);
					DataType dataType = (dataTypeNameString == null) ? null : DataTypeManager.Instance.DataTypes[dataTypeNameString];
					InterlinearDatabaseLineInfo lineInfo = new InterlinearDatabaseLineInfo(name, language, dataType, (int) lineId);
					mutableMap.Add(lineId, lineInfo);
				}
			}
			return mutableMap.AsReadOnly();
		}

		/// <summary>
		/// Compared by reference (==) against each line's data type in GetLemmas to find lemma
		/// lines.
		/// </summary>
		private static readonly LemmaDataType s_lemmaDataType = CommonDataTypes.Lemma;
		/// <summary>
		/// Cache behind FragmentDataType; null until the first read.
		/// </summary>
		private DataType m_fragmentDataType;
	}
}
