/*
 * Stores references as plain strings with the data type name prefix removed, and matches them by
 * string equality rather than by key ranges. Adding commits its single transaction only if not
 * canceled. Searching merges consecutive rows only through TryMergeSameOrAdjacent, with no gap
 * checks. Insert positions follow the database's ordering of the stored strings.
 */
namespace Sytato.SearchEngine.Resource;

using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

sealed class TextSegmentReferenceIndexString : TextSegmentReferenceIndex, IEquatable<TextSegmentReferenceIndexString>
{
	private readonly string m_strDataTypePrefix;

	internal TextSegmentReferenceIndexString(ObjectPool<IConnector> connectorPool, string tableName)
		: base(connectorPool, tableName)
	{
		// The prefix is the data type name followed by a dot. It is stripped before every write or
		// query and restored on load.
		m_strDataTypePrefix = DataType.Name + ".";
	}

	/// <summary>
	/// Follows the binary index's transaction and cancellation pattern, but stores only the
	/// reference suffix and no sort keys.
	/// </summary>
	protected override void AddCore(IEnumerable<(TextSegment textSegment, DataTypeReference reference)> seqItems, IWorkState state)
	{
		using (IConnector connector = this.GetConnector())
		using (connector.OpenConnection())
		using (connector.BeginTransaction())
		using (IDbCommand command = connector.CreateCommand(this.InsertTableName(@"
			insert into {0}(TextSegmentOffset, TextSegmentPastEnd, Reference)
			values (@TextSegmentOffset, @TextSegmentPastEnd, @Reference);
			")))
		{
			var pTextSegmentOffset = command.AddNamedParameter("TextSegmentOffset");
			var pTextSegmentPastEnd = command.AddNamedParameter("TextSegmentPastEnd");
			var pReference = command.AddNamedParameter("Reference");

			foreach (var tuple in seqItems)
			{
				if (state.Canceled)
					break;
				pTextSegmentOffset.Value = tuple.textSegment.Offset;
				pTextSegmentPastEnd.Value = tuple.textSegment.Offset + tuple.textSegment.Length;
				pReference.Value = this.GetReferenceSuffix(tuple.reference);

				command.ExecuteNonQuery();
			}

			if (!state.Canceled)
				connector.CommitTransaction();
		}
	}

	/// <summary>
	/// Only rows whose stored suffix equals the query's suffix match, and they are read in text
	/// order. Reading stops once nMaxResults results exist, so a cap of 0 returns nothing.
	/// </summary>
	public override ReadOnlyCollection<TextSegmentReferences> FindTextSegmentReferences(DataTypeReference refQuery, int nMaxResults)
	{
		if (refQuery == null)
			throw new ArgumentNullException(nameof(refQuery));

		var listResults = new List<TextSegmentReferences>();

		using (IConnector connector = this.GetConnector())
		using (connector.OpenConnection())
		using (IDataReader reader = connector.ExecuteReader(this.InsertTableName(@"
			select Reference, TextSegmentOffset, TextSegmentPastEnd from {0}
			where Reference = @Reference
			order by TextSegmentOffset;
			"), "Reference", this.GetReferenceSuffix(refQuery)))
		{
			var dataType = this.DataType;
			TextSegmentReferences? mergedFoundPrior = null;
			while (reader.Read())
			{
				DataTypeReference refLoaded = this.LoadReference(reader, 0, dataType);
				int nTextSegmentOffset = reader.GetValue<int>(1);
				int nTextSegmentPastEnd = reader.GetValue<int>(2);

				TextSegmentReferences foundCurrentReference = new TextSegmentReferences(new TextSegment(nTextSegmentOffset, nTextSegmentPastEnd - nTextSegmentOffset), refLoaded);
				if (mergedFoundPrior?.TryMergeSameOrAdjacent(foundCurrentReference) != true)
				{
					if (listResults.Count == nMaxResults)
						break;
					listResults.Add(foundCurrentReference);
					mergedFoundPrior = foundCurrentReference;
				}
			}
		}

		return listResults.AsReadOnly();
	}

	/// <summary>
	/// For corpus word-number references this is a prefix match: any stored string starting with
	/// the query's suffix counts, through LIKE with a trailing %. Every other reference uses the
	/// base check.
	/// </summary>
	public override bool AnyTextSegments(DataTypeReference reference)
	{
		if (reference is not WordNumberReference { IsCorpusReference: true })
			return base.AnyTextSegments(reference);

		using (IConnector connector = this.GetConnector())
		using (connector.OpenConnection())
		using (IDataReader reader = connector.ExecuteReader(this.InsertTableName(@"
			select Reference from {0}
			where Reference like @Reference
			limit 1;
			"), "Reference", this.GetReferenceSuffix(reference) + "%"))
		{
			return reader.Read();
		}
	}

	/// <summary>
	/// The neighbours are the nearest stored strings strictly below and strictly above the suffix.
	/// An equal string is on neither side, and each side is null when nothing lies there.
	/// </summary>
	public override (DataTypeReference? refPrior, DataTypeReference? refNext) FindInsertPosition(DataTypeReference refInsert)
	{
		if (refInsert == null)
			throw new ArgumentNullException(nameof(refInsert));

		using (IConnector connector = this.GetConnector())
		using (connector.OpenConnection())
		{
			var dt = this.DataType;
			var refInsertReferenceSuffix = this.GetReferenceSuffix(refInsert);

			DataTypeReference? refPrior = null;
			using (IDataReader reader = connector.ExecuteReader(this.InsertTableName(@"
			select Reference from {0}
			where Reference < @Reference
			order by Reference desc
			limit 1;
			"), "Reference", refInsertReferenceSuffix))
			{
				if (reader.Read())
					refPrior = this.LoadReference(reader, 0, dt);
			}

			DataTypeReference? refNext = null;
			using (IDataReader reader = connector.ExecuteReader(this.InsertTableName(@"
			select Reference from {0}
			where Reference > @Reference
			order by Reference
			limit 1;
			"), "Reference", refInsertReferenceSuffix))
			{
				if (reader.Read())
					refNext = this.LoadReference(reader, 0, dt);
			}

			return (refPrior, refNext);
		}
	}

	public bool Equals(TextSegmentReferenceIndexString? other)
	{
		return base.Equals(other);
	}

	protected override DataTypeReference LoadReference(IDataRecord record, int nField, DataType dt)
	{
		string strReference = record.GetValue<string>(nField);
		return dt.LoadReference(this.m_strDataTypePrefix + strReference);
	}

	/// <summary>
	/// Drops as many leading characters as the prefix has. For a data type named Topic, a saved
	/// string Topic.abc becomes abc. A saved string shorter than the prefix makes Substring throw.
	/// </summary>
	string GetReferenceSuffix(DataTypeReference refQuery)
	{
		return refQuery.SaveToString().Substring(this.m_strDataTypePrefix.Length);
	}
}
