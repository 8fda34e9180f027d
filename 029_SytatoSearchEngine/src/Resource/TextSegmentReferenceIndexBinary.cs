/*
 * Keeps a database table that links text segments to references. Each reference is stored as
 * serialized bytes plus a start and a past-end sort key, so containment and overlap become numeric
 * range comparisons. Adding writes all rows in one transaction. Searching matches rows by key
 * range, widens to the query's narrow superset only when nothing matched, and merges hits whose
 * text between them refers only inside the query. Insert-position lookup and superset discovery
 * query the same key columns, and Bible data is split into runs of consecutive books.
 */
namespace Sytato.SearchEngine.Resource;

using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

sealed class TextSegmentReferenceIndexBinary : TextSegmentReferenceIndex, IEquatable<TextSegmentReferenceIndexBinary>
{
	internal TextSegmentReferenceIndexBinary(ObjectPool<IConnector> connectorPool, string tableName)
		: base(connectorPool, tableName)
	{
	}

	/// <summary>
	/// Inserts one row per item through a single command whose parameter values are overwritten for
	/// each row. A segment at offset 40 with length 5 is stored as 40 and 45. On cancellation the
	/// loop stops and the transaction is not committed, so a partial batch never becomes visible.
	/// </summary>
	protected override void AddCore(IEnumerable<(TextSegment textSegment, DataTypeReference reference)> seqItems, IWorkState state)
	{
		using (IConnector connector = this.GetConnector())
		using (connector.OpenConnection())
		using (connector.BeginTransaction())
		using (IDbCommand command = connector.CreateCommand(this.InsertTableName(@"
			insert into {0}(TextSegmentOffset, TextSegmentPastEnd, Reference, ReferenceStartSortKey, ReferencePastEndSortKey)
			values (@TextSegmentOffset, @TextSegmentPastEnd, @Reference, @ReferenceStartSortKey, @ReferencePastEndSortKey);
			")))
		{
			var pTextSegmentOffset = command.AddNamedParameter("TextSegmentOffset");
			var pTextSegmentPastEnd = command.AddNamedParameter("TextSegmentPastEnd");
			var pReference = command.AddNamedParameter("Reference");
			var pReferenceStartSortKey = command.AddNamedParameter("ReferenceStartSortKey");
			var pReferencePastEndSortKey = command.AddNamedParameter("ReferencePastEndSortKey");

			foreach (var tuple in seqItems)
			{
				if (state.Canceled)
					break;
				pTextSegmentOffset.Value = tuple.textSegment.Offset;
				pTextSegmentPastEnd.Value = tuple.textSegment.Offset + tuple.textSegment.Length;
				pReference.Value = tuple.reference.SaveToBytes();
				pReferenceStartSortKey.Value = tuple.reference.GetStartSortKey();
				pReferencePastEndSortKey.Value = tuple.reference.GetPastEndSortKey();

				command.ExecuteNonQuery();
			}

			if (!state.Canceled)
				connector.CommitTransaction();
		}
	}

	/// <summary>
	/// Runs the strict search first. Only an empty result triggers the wider pass, so the
	/// nMaxResults cap applies to whichever pass produced the results.
	/// </summary>
	public override ReadOnlyCollection<TextSegmentReferences> FindTextSegmentReferences(DataTypeReference refQuery, int nMaxResults)
	{
		if (refQuery == null)
			throw new ArgumentNullException(nameof(refQuery));

		var listResults = new List<TextSegmentReferences>();

		this.DoFindTextSegmentReferences(listResults, refQuery, null, nMaxResults);
		if (listResults.Count == 0)
		{
			var refNarrowSuperset = refQuery.GetNarrowSuperset();
			if (refNarrowSuperset != null)
				this.DoFindTextSegmentReferences(listResults, refQuery, refNarrowSuperset, nMaxResults);
		}

		return listResults.AsReadOnly();
	}

	/// <summary>
	/// Without a superset, a row matches when its key range lies inside the query's range. With a
	/// superset, the row must lie inside the superset and also overlap the query. Rows arrive in
	/// text order, and each one either merges into the previous result or starts a new one.
	/// </summary>
	void DoFindTextSegmentReferences(List<TextSegmentReferences> listResults, DataTypeReference refQuery, DataTypeReference? refNarrowSuperset, int nMaxResults)
	{
		using (IConnector connector = this.GetConnector())
		using (connector.OpenConnection())
		using (IDataReader reader = (refNarrowSuperset != null)
			? connector.ExecuteReader(this.InsertTableName(@"select Reference, TextSegmentOffset, TextSegmentPastEnd from ", @"
			where ReferenceStartSortKey >= @NarrowSupersetStartSortKey and ReferenceStartSortKey < @NarrowSupersetPastEndSortKey and
				ReferencePastEndSortKey > @NarrowSupersetStartSortKey  and ReferencePastEndSortKey <= @NarrowSupersetPastEndSortKey and
				ReferenceStartSortKey < @ReferencePastEndSortKey and ReferencePastEndSortKey > @ReferenceStartSortKey
			order by TextSegmentOffset;
			"),
			"NarrowSupersetStartSortKey", refNarrowSuperset.GetStartSortKey(), "NarrowSupersetPastEndSortKey", refNarrowSuperset.GetPastEndSortKey(),
			"ReferenceStartSortKey", refQuery.GetStartSortKey(), "ReferencePastEndSortKey", refQuery.GetPastEndSortKey())
			: connector.ExecuteReader(this.InsertTableName(@"select Reference, TextSegmentOffset, TextSegmentPastEnd from ", @"
			where ReferenceStartSortKey >= @ReferenceStartSortKey and ReferenceStartSortKey < @ReferencePastEndSortKey and
				ReferencePastEndSortKey > @ReferenceStartSortKey and ReferencePastEndSortKey <= @ReferencePastEndSortKey
			order by TextSegmentOffset;
			"),
			"ReferenceStartSortKey", refQuery.GetStartSortKey(), "ReferencePastEndSortKey", refQuery.GetPastEndSortKey())
		)
		{
			var dataType = this.DataType;
			TextSegmentReferences? mergedFoundPrior = null;
			while (reader.Read())
			{
				DataTypeReference refLoaded;
				TextSegment textSegment;
				TextSegmentReferenceIndexBinary.GetReferenceAndSegment(reader, dataType, out refLoaded, out textSegment);
				var foundCurrentReference = new TextSegmentReferences(textSegment, refLoaded);
				// The merge that TryMergeSameOrAdjacent accepts is tried first; the database gap
				// checks below run only when it declines.
				if (mergedFoundPrior?.TryMergeSameOrAdjacent(foundCurrentReference) != true)
				{
					// Merge only if nothing in between refers outside the query and no text in between is left uncovered.
					bool merged = false;
					if (mergedFoundPrior is object)
					{
						// A second pooled connection carries the gap queries, because the outer
						// reader is still open on the first connection.
						using (IConnector connectorGap = this.GetConnector())
						using (connectorGap.OpenConnection())
						{
							bool anyOutsideQuery;
							// One row starting strictly inside the gap whose reference lies wholly
							// before or wholly after the query's key range is enough to block the
							// merge, hence limit 1. This check uses the query's range even in the
							// superset pass.
							using (IDataReader gapReader = connectorGap.ExecuteReader(this.InsertTableName(@"select TextSegmentOffset from ", @"
			where TextSegmentOffset > @StartTextSegmentOffset and TextSegmentOffset < @EndTextSegmentOffset and
				(ReferenceStartSortKey >= @ReferencePastEndSortKey or ReferencePastEndSortKey <= @ReferenceStartSortKey)
			limit 1;
			"),
				"StartTextSegmentOffset", mergedFoundPrior.End.Offset,
				"EndTextSegmentOffset", foundCurrentReference.Start.Offset,
				"ReferenceStartSortKey", refQuery.GetStartSortKey(),
				"ReferencePastEndSortKey", refQuery.GetPastEndSortKey()))
							{
								anyOutsideQuery = gapReader.Read();
							}

							if (!anyOutsideQuery)
							{
								bool foundOverhang = false;
								// Walks the distinct gap segments in text order and checks that
								// they chain together without uncovered text. Up to two characters
								// may lie between one segment's end and the next segment's start.
								using (IDataReader overhangReader = connectorGap.ExecuteReader(this.InsertTableName(@"select distinct TextSegmentOffset, TextSegmentPastEnd from ", @"
			where TextSegmentOffset > @StartTextSegmentOffset and TextSegmentOffset < @EndTextSegmentOffset
			order by TextSegmentOffset;
			"),
				"StartTextSegmentOffset", mergedFoundPrior.End.Offset,
				"EndTextSegmentOffset", foundCurrentReference.Start.Offset))
								{
									int nTextSegmentExpectedStart = mergedFoundPrior.End.Offset + mergedFoundPrior.End.Length;
									while (overhangReader.Read())
									{
										int nTextSegmentStart = overhangReader.GetValue<int>(0);
										int nTextSegmentPastEnd = overhangReader.GetValue<int>(1);

										// For example, a prior segment at 100 with length 10 gives
										// an expected start of 110. A gap segment spanning 111 to
										// 120 passes, since 110 lies within 109..111, and the
										// expected start moves to 120. A segment starting at 115
										// fails, since 110 is below 113.
										if (nTextSegmentExpectedStart >= nTextSegmentStart - 2 && nTextSegmentExpectedStart <= nTextSegmentStart)
										{
											// This overhang is either part of the whitespace between the query start/end,
											// or it abuts the non-query start/end, so it won't be overhang.
											nTextSegmentExpectedStart = nTextSegmentPastEnd;
										}
										else
										{
											foundOverhang = true;
											break;
										}
									}

									// If we didn't read until the end, there might be overhang after the end.
									if (nTextSegmentExpectedStart < foundCurrentReference.Start.Offset - 2 || nTextSegmentExpectedStart > foundCurrentReference.Start.Offset)
										foundOverhang = true;
								}

								// The chain must also end within two characters before the current
								// segment. Continuing the example, an expected start of 120
								// accepts a current segment starting at 120, 121 or 122.
								if (!foundOverhang)
								{
									// mergedFoundPrior still refers to the same result, so the
									// next row is compared against it.
									mergedFoundPrior.Merge(foundCurrentReference);
									merged = true;
								}
							}
						}
					}

					if (!merged)
					{
						// Reaching the cap stops reading altogether. A cap of 0 therefore returns
						// nothing, and a negative cap is never reached.
						if (listResults.Count == nMaxResults)
							break;
						listResults.Add(foundCurrentReference);
						mergedFoundPrior = foundCurrentReference;
					}
				}
			}
		}
	}

	/// <summary>
	/// Orders references by start key, then by past-end key, and returns the nearest stored
	/// reference strictly below and strictly above refInsert. A row with the same key pair is on
	/// neither side. Each side is null when no row lies there, as in an empty table.
	/// </summary>
	public override (DataTypeReference? refPrior, DataTypeReference? refNext) FindInsertPosition(DataTypeReference refInsert)
	{
		if (refInsert == null)
			throw new ArgumentNullException(nameof(refInsert));

		using (IConnector connector = this.GetConnector())
		using (connector.OpenConnection())
		{
			var dt = this.DataType;
			var refInsertSortKeyStart = refInsert.GetStartSortKey();
			var refInsertSortKeyPastEnd = refInsert.GetPastEndSortKey();

			DataTypeReference? refPrior = null;
			using (IDataReader reader = connector.ExecuteReader(this.InsertTableName(@"
			select Reference from {0}
			where (ReferenceStartSortKey < @ReferenceStartSortKey)
			or (ReferenceStartSortKey = @ReferenceStartSortKey and ReferencePastEndSortKey < @ReferencePastEndSortKey)
			order by ReferenceStartSortKey desc, ReferencePastEndSortKey desc
			limit 1;
			"), "ReferenceStartSortKey", refInsertSortKeyStart, "ReferencePastEndSortKey", refInsertSortKeyPastEnd))
			{
				if (reader.Read())
					refPrior = this.LoadReference(reader, 0, dt);
			}

			DataTypeReference? refNext = null;
			using (IDataReader reader = connector.ExecuteReader(this.InsertTableName(@"
			select Reference from {0}
			where (ReferenceStartSortKey > @ReferenceStartSortKey)
			or (ReferenceStartSortKey = @ReferenceStartSortKey and ReferencePastEndSortKey > @ReferencePastEndSortKey)
			order by ReferenceStartSortKey, ReferencePastEndSortKey
			limit 1;
			"), "ReferenceStartSortKey", refInsertSortKeyStart, "ReferencePastEndSortKey", refInsertSortKeyPastEnd))
			{
				if (reader.Read())
					refNext = this.LoadReference(reader, 0, dt);
			}

			return (refPrior, refNext);
		}
	}

	public bool Equals(TextSegmentReferenceIndexBinary? other)
	{
		return base.Equals(other);
	}

	/// <summary>
	/// Rebuilds the reference from the byte column that AddCore wrote.
	/// </summary>
	protected override DataTypeReference LoadReference(IDataRecord record, int nField, DataType dt)
	{
		byte[] bytesReference = record.GetValue<byte[]>(nField);
		return dt.LoadReference(bytesReference);
	}

	/// <summary>
	/// Non-ranged and generic data types get null. Bible data gets one superset per run of books
	/// holding references. Other ranged types get at most one superset.
	/// </summary>
	protected override ReadOnlyCollection<DataTypeReference>? GetReferenceSupersetsCore()
	{
		if (!(this.DataType is IRangedDataType) || this.DataType.IsGeneric)
			return null;

		if (this.DataType is BibleDataType)
			return this.GetBibleReferenceSupersets();

		return this.GetStandardReferenceSupersets();
	}

	/// <summary>
	/// Collects alternating run-start and run-end references, beginning with the first reference
	/// overall and ending with the last, then turns each pair into a superset. When the first and
	/// last references share a book, no per-book queries run.
	/// </summary>
	ReadOnlyCollection<DataTypeReference>? GetBibleReferenceSupersets()
	{
		var bibleDataType = (BibleDataType) this.DataType;
		this.GetFirstLastReference(out BibleReference? refFirst, out BibleReference? refLast);
		if (refFirst == null || refLast == null)
			return null;

		if (refFirst.FirstBook == refLast.LastBook)
			return CreateSupersetsFromRange(refFirst, refLast);

		int nFirstBook = refFirst.StartPoint.Value.Book;
		int nLastBook = refLast.EndPoint.Value.Book;

		var listBoundaries = new List<BibleReference> { refFirst };
		bool bInsideRun = true;
		using (IConnector connector = this.GetConnector())
		using (connector.OpenConnection())
		{
			BibleReference? refLastInRun = null;
			// Inside a run, each book is probed for its last fully contained reference, and a book
			// with none closes the run. Outside a run, a book's first contained reference opens a
			// new run. The loop enters the last book only when outside a run, so that a run can
			// still open there.
			for (int nBook = nFirstBook; nBook < nLastBook || (nBook == nLastBook && !bInsideRun); nBook++)
			{
				DataTypeReference refBook = bibleDataType.CreateReference(new BibleReferencePointData(nBook));
				if (bInsideRun)
				{
					BibleReference? refFound;
					using (IDataReader reader = connector.ExecuteReader(this.InsertTableName(@"
			select Reference from {0}
			where ReferenceStartSortKey >= @ReferenceStartSortKey and ReferenceStartSortKey < @ReferencePastEndSortKey and
				ReferencePastEndSortKey > @ReferenceStartSortKey and ReferencePastEndSortKey <= @ReferencePastEndSortKey
			order by ReferenceStartSortKey desc, ReferencePastEndSortKey desc
			limit 1;
			"), "ReferenceStartSortKey", refBook.GetStartSortKey(), "ReferencePastEndSortKey", refBook.GetPastEndSortKey()))
					{
						refFound = reader.Read() ? (BibleReference) this.LoadReference(reader, 0, this.DataType) : null;
					}

					if (refFound != null)
					{
						refLastInRun = refFound;
					}
					else if (nBook != nFirstBook)
					{
						// An empty first book does not close the run, which already starts with
						// refFirst. For a later book, the run's last reference so far becomes the
						// run's end.
						Verify.IsNotNull(refLastInRun);
						listBoundaries.Add(refLastInRun!);
						refLastInRun = null;
						bInsideRun = false;
					}
				}
				else
				{
					BibleReference? refFound;
					using (IDataReader reader = connector.ExecuteReader(this.InsertTableName(@"
			select Reference from {0}
			where ReferenceStartSortKey >= @ReferenceStartSortKey and ReferenceStartSortKey < @ReferencePastEndSortKey and
				ReferencePastEndSortKey > @ReferenceStartSortKey and ReferencePastEndSortKey <= @ReferencePastEndSortKey
			order by ReferenceStartSortKey, ReferencePastEndSortKey
			limit 1;
			"), "ReferenceStartSortKey", refBook.GetStartSortKey(), "ReferencePastEndSortKey", refBook.GetPastEndSortKey()))
					{
						refFound = reader.Read() ? (BibleReference) this.LoadReference(reader, 0, this.DataType) : null;
					}

					if (refFound != null)
					{
						listBoundaries.Add(refFound);
						bInsideRun = true;
						// Stepping back makes the loop increment revisit this book inside the run,
						// where its last contained reference is found.
						nBook--;
					}
				}
			}
		}

		// refLast must close an open run so that the boundaries pair up evenly.
		Verify.IsTrue(bInsideRun);
		listBoundaries.Add(refLast);
		Verify.IsTrue(listBoundaries.Count % 2 == 0);

		StandardRangedDataType<BibleReference, BibleReferencePoint, BibleReferenceRange> rangedDataType = bibleDataType;
		var listSupersets = new List<DataTypeReference>();
		// Each pair spans from the first verse of its start reference to the last verse of its end
		// reference. A pair collapses to a single point when both are the same verse. With
		// references only in books 1, 2, 4 and 5, the pairs are (first reference, last in book 2)
		// and (first in book 4, last reference).
		for (int nIndex = 0; nIndex < listBoundaries.Count; nIndex += 2)
		{
			BibleReferencePoint refStart = listBoundaries[nIndex].FirstVerse;
			BibleReferencePoint refEnd = listBoundaries[nIndex + 1].LastVerse;
			DataTypeReference refSuperset;
			if (refStart == refEnd)
				refSuperset = refStart;
			else
				refSuperset = rangedDataType.CreateReferenceRange(refStart, refEnd);
			listSupersets.Add(refSuperset);
		}

		return listSupersets.AsReadOnly();
	}

	ReadOnlyCollection<DataTypeReference>? GetStandardReferenceSupersets()
	{
		this.GetFirstLastReference(out DataTypeReference? refFirst, out DataTypeReference? refLast);
		return CreateSupersetsFromRange(refFirst, refLast);
	}

	/// <summary>
	/// Returns the lowest and highest stored references by start key, then past-end key, or nulls
	/// for an empty table. TReference must match what the data type loads, or the cast throws.
	/// </summary>
	void GetFirstLastReference<TReference>(out TReference? refFirst, out TReference? refLast)
		where TReference : DataTypeReference
	{
		using (IConnector connector = this.GetConnector())
		using (connector.OpenConnection())
		{
			using (IDataReader reader = connector.ExecuteReader(this.InsertTableName(@"
			select Reference from {0}
			order by ReferenceStartSortKey, ReferencePastEndSortKey
			limit 1;
			")))
			{
				refFirst = reader.Read() ? (TReference) this.LoadReference(reader, 0, this.DataType) : null;
			}

			using (IDataReader reader = connector.ExecuteReader(this.InsertTableName(@"
			select Reference from {0}
			order by ReferenceStartSortKey desc, ReferencePastEndSortKey desc
			limit 1;
			")))
			{
				refLast = reader.Read() ? (TReference) this.LoadReference(reader, 0, this.DataType) : null;
			}
		}
	}

	/// <summary>
	/// Yields the reference itself when first equals last, a range from first to last when one can
	/// be formed, or first when it already contains last. Otherwise, or when either input is null,
	/// it returns null.
	/// </summary>
	static ReadOnlyCollection<DataTypeReference>? CreateSupersetsFromRange(DataTypeReference? refFirst, DataTypeReference? refLast)
	{
		DataTypeReference? refSuperset;
		if (refFirst == null || refLast == null)
		{
			refSuperset = null;
		}
		else if (refFirst == refLast)
		{
			refSuperset = refFirst;
		}
		else if (!DataTypeUtility.TryCreateReferenceRange(refFirst, refLast, out refSuperset))
		{
			if (refFirst.CompareToRange(refLast).IsSuperset)
				refSuperset = refFirst;
		}

		if (refSuperset == null)
			return null;

		return ListUtility.CreateReadOnlyCollection(new[] { refSuperset });
	}

	/// <summary>
	/// Expects the columns in the order the search queries select them. The length is past-end
	/// minus offset, so 40 and 45 give 5.
	/// </summary>
	static void GetReferenceAndSegment(IDataRecord reader, DataType dt, out DataTypeReference refLoaded, out TextSegment segment)
	{
		reader.GetValues(out byte[] bytesReference, out int nTextSegmentOffset, out int nTextSegmentPastEnd);
		refLoaded = dt.LoadReference(bytesReference);
		segment = new TextSegment(nTextSegmentOffset, nTextSegmentPastEnd - nTextSegmentOffset);
	}
}
