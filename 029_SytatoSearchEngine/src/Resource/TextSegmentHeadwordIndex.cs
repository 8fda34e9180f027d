using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;

namespace Sytato.SearchEngine.Resource
{
	/// <summary>Contains an index of headword TextSegment references</summary>
	public sealed class TextSegmentHeadwordIndex : TextSegmentIndex, IEquatable<TextSegmentHeadwordIndex>
	{
		internal TextSegmentHeadwordIndex(ObjectPool<IConnector> connectorPool, string tableName)
			: base(connectorPool, tableName)
		{
			using (IConnector connector = GetConnector())
			using (connector.OpenConnection())
			{
				// Only version 4 indexes store keys folded by the headword language; all others
				// use StringFolder.Index. Queries must fold the same way, or stored keys never
				// match.
				long version = connector.ExecuteScalar<long>("select Version from Info");
				using IDataReader reader = connector.ExecuteReader("select Language from Headwords where TableName = @TableName;", "TableName", tableName);
				string language = null;
				// With no Headwords row for this table, the language is built from null.
				if (reader.Read())
					reader.GetValues(out language);
				Language = new(language);

				m_stringFolder = version == c_nHeadwordIndexVersionLanguageFolding ? new LanguageInfo(Language).StringFolder : StringFolder.Index;
			}
		}

		internal void Add(IEnumerable<(TextSegment segment, string headword)> items, IWorkState state)
		{
			using IConnector connector = GetConnector();
			using var _ = connector.OpenConnection();
			// All rows from one call are written inside a single transaction.
			using var transaction = connector.BeginTransaction();
			using IDbCommand cmd = connector.CreateCommand(InsertTableName(@"
			insert into {0}(TextSegmentOffset, TextSegmentPastEnd, Headword, HeadwordKey)
			values (@TextSegmentOffset, @TextSegmentPastEnd, @Headword, @HeadwordKey);
			"));
			// Parameters are created once, and their values are replaced for each row.
			IDbDataParameter paramTextSegmentOffset = cmd.AddNamedParameter("TextSegmentOffset");
			IDbDataParameter paramTextSegmentPastEnd = cmd.AddNamedParameter("TextSegmentPastEnd");
			IDbDataParameter paramHeadword = cmd.AddNamedParameter("Headword");
			IDbDataParameter paramHeadwordKey = cmd.AddNamedParameter("HeadwordKey");
			
			foreach (var (segment, strHeadword) in items.UntilCanceled(state))
			{
				paramTextSegmentOffset.Value = segment.Offset;
				// Stored as an exclusive end: segment (10, 5) is written as 10 and 15.
				paramTextSegmentPastEnd.Value = segment.Offset + segment.Length;
				paramHeadword.Value = strHeadword;
				// The key goes through the same folder every lookup uses, so exact and prefix
				// searches compare folded forms.
				paramHeadwordKey.Value = GetHeadwordKey(strHeadword);
				cmd.ExecuteNonQuery();
			}

			// A canceled run stops reading items and does not commit.
			if (!state.Canceled)
				connector.CommitTransaction();
		}

		/// <summary>Returns the text segments that contain the specified headword</summary>
		/// <param name="strHeadword">the headword to search for</param>
		/// <param name="nMaxResults">the maximum number of text segment references to return</param>
		/// <returns>text segment references that contain the headword ordered in ascending offset order</returns>
		public ReadOnlyCollection<TextSegmentReferences> FindHeadwordSegments(string strHeadword, int nMaxResults)
		{
			List<TextSegmentReferences> results = new List<TextSegmentReferences>();
			using (IConnector connector = GetConnector())
			using (connector.OpenConnection())
			using (IDataReader reader = connector.ExecuteReader(InsertTableName(@"
			select TextSegmentOffset, TextSegmentPastEnd, Headword from {0}
			where HeadwordKey = @HeadwordKey
			order by TextSegmentOffset;
			"), "HeadwordKey", GetHeadwordKey(strHeadword)))
			{
				TextSegmentReferences refLastInserted = null;
				while (reader.Read())
				{
					DataReaderUtility.GetValues(reader, out int nTextSegmentOffset, out int nTextSegmentPastEnd, out string strRowHeadword);
					TextSegmentReferences refs = new TextSegmentReferences(new TextSegment(nTextSegmentOffset, nTextSegmentPastEnd - nTextSegmentOffset), strRowHeadword);
					// Rows arrive in offset order, so a row the last kept reference can absorb is
					// merged into it rather than counted as a new result.
					if (refLastInserted == null || !refLastInserted.TryMergeSame(refs))
					{
						// The limit is checked only before a new reference is added. A limit of 0
						// returns nothing, and a negative limit never matches, so every result is
						// returned.
						if (results.Count == nMaxResults)
							break;

						results.Add(refs);
						refLastInserted = refs;
					}
				}
			}

			return results.AsReadOnly();
		}

		/// <summary>Returns the headwords at the specified text segment</summary>
		/// <param name="segment">the segment of text to find headwords for</param>
		/// <returns>the headwords that exactly match the text segment</returns>
		public ReadOnlyCollection<string> FindHeadwords(TextSegment segment)
		{
			// Matches offset and past-end exactly; a segment that merely overlaps is not returned.
			using (IConnector connector = GetConnector())
			using (connector.OpenConnection())
			using (IDataReader reader = connector.ExecuteReader(InsertTableName(@"
			select Headword from {0}
			where TextSegmentOffset = @TextSegmentOffset and TextSegmentPastEnd = @TextSegmentPastEnd;
			"), "TextSegmentOffset", segment.Offset, "TextSegmentPastEnd", segment.Offset + segment.Length))
			{
				return reader.ReadToEnd(r => r.GetString(0));
			}
		}

		/// <summary>Returns all the references that start with the specified headword prefix</summary>
		/// <param name="headword">the headword prefix to find references for</param>
		/// <param name="maxResults">the maximum number of results to return</param>
		/// <returns>text segment references that start with the headword prefix ordered in ascending offset order</returns>
		public ReadOnlyCollection<TextSegmentReferences> FindPrefixHeadwordSegments(string headword, int maxResults)
		{
			var results = new List<TextSegmentReferences>();
			// A null or empty prefix returns an empty list rather than a pattern that would match
			// every key.
			if (!string.IsNullOrEmpty(headword))
			{
				// Escaping makes % and _ inside the folded key match literally, and the trailing %
				// turns the query into a prefix match.
				string pattern = SQLiteUtility.EscapeLikeParameter(GetHeadwordKey(headword)) + "%";
				using IConnector connector = GetConnector();
				using var _ = connector.OpenConnection();
				using IDataReader reader = connector.ExecuteReader(InsertTableName(@"
				select TextSegmentOffset, TextSegmentPastEnd, Headword from {0}
				where HeadwordKey like @HeadwordKey escape '\'
				order by TextSegmentOffset;
				"), "HeadwordKey", pattern);
				TextSegmentReferences refLastInserted = null;
				while (reader.Read())
				{
					reader.GetValues(out int nTextSegmentOffset, out int nTextSegmentPastEnd, out string rowHeadword);
					TextSegmentReferences refs = new TextSegmentReferences(new TextSegment(nTextSegmentOffset, nTextSegmentPastEnd - nTextSegmentOffset), rowHeadword);
					if (refLastInserted == null || !refLastInserted.TryMergeSame(refs))
					{
						// Same limit rule as in FindHeadwordSegments.
						if (results.Count == maxResults)
							break;

						results.Add(refs);
						refLastInserted = refs;
					}
				}
			}

			return results.AsReadOnly();
		}

		/// <summary>Returns all the headwords that start with the specified headword prefix</summary>
		/// <param name="strHeadwordPrefix">the headword prefix to find matches for</param>
		/// <returns>headwords that match the headword prefix in arbitrary order</returns>
		public ReadOnlyCollection<string> FindPrefixHeadwordMatches(string strHeadwordPrefix)
		{
			// DISTINCT applies to Headword, so different spellings that fold to the same key are
			// all returned.
			string pattern = SQLiteUtility.EscapeLikeParameter(GetHeadwordKey(strHeadwordPrefix)) + "%";
			using (IConnector connector = GetConnector())
			using (connector.OpenConnection())
			using (IDataReader reader = connector.ExecuteReader(InsertTableName(@"
			select distinct Headword from {0}
			where HeadwordKey like @HeadwordKey escape '\';
			"), "HeadwordKey", pattern))
			{
				return reader.ReadToEnd(r => r.GetString(0));
			}
		}

		/// <summary>Returns the text segment references that lie in the specified range of offsets</summary>
		/// <param name="nStartOffset">the start offset of the range</param>
		/// <param name="nPastEndOffset">the past end offset of the range</param>
		/// <returns>the text segment references in the specified range.</returns>
		public ReadOnlyCollection<TextSegmentReferences> FindTextSegmentReferences(int nStartOffset, int nPastEndOffset)
		{
			// Selects by start offset only, so a segment starting inside the range may end past
			// nPastEndOffset.
			List<TextSegmentReferences> references = new List<TextSegmentReferences>();

			using IConnector connector = GetConnector();
			using (connector.OpenConnection())
			using (IDataReader reader = connector.ExecuteReader(InsertTableName(@"select TextSegmentOffset, TextSegmentPastEnd, Headword from {0}
			where TextSegmentOffset >= @StartOffset and TextSegmentOffset < @PastEndOffset
			order by TextSegmentOffset;
			"), "StartOffset", nStartOffset, "PastEndOffset", nPastEndOffset))
			{
				// gather the headwords that have the same text offsets grouped together
				if (reader.Read())
				{
					reader.GetValues(out int textSegmentOffset, out int textSegmentPastEnd, out string headword);
					TextSegment segment = new(textSegmentOffset, textSegmentPastEnd - textSegmentOffset);
					TextSegmentReferences refSegment = new(segment, headword);
					references.Add(refSegment);

					while (reader.Read())
					{
						reader.GetValues(out textSegmentOffset, out textSegmentPastEnd, out headword);
						segment = new TextSegment(textSegmentOffset, textSegmentPastEnd - textSegmentOffset);
						// Consecutive rows with the same offset and length become one reference
						// holding several headwords.
						if (segment == refSegment.Start)
						{
							refSegment.AddHeadword(headword);
						}
						else
						{
							refSegment = new TextSegmentReferences(segment, headword);
							references.Add(refSegment);
						}
					}
				}
			}

			return references.AsReadOnly();
		}

		/// <summary>Checks the entire index to verify internal consistency</summary>
		/// <exception cref="InvalidOperationException">if the index is malformed</exception>
		public void VerifyIndex()
		{
			// Starts as (0, 0), so the first segment can never fail the overlap test.
			TextSegment segmentLast = default;
			// Relies on the Offset, PastEnd ordering of ForEachTextSegment: each segment is
			// compared only with the one just before it.
			ForEachTextSegment((segment, strHeadword, strHeadwordKey) =>
			{
				// Headword must be non-empty
				if (string.IsNullOrEmpty(strHeadword))
					throw new InvalidOperationException(StringUtility.FormatInvariant("Empty headword for (O = {0}, L = {1}).", segment.Offset, segment.Length));

				// Text segments must not be zero length
				if (segment.Length <= 0)
					throw new InvalidOperationException(StringUtility.FormatInvariant("TextSegments must have non-zero length. (O = {0}, L = {1}); headword = {2}",
						segment.Offset, segment.Length, strHeadword));

				// No text segments can overlap although they may touch.
				if (segmentLast != segment && segment.Offset < segmentLast.Offset + segmentLast.Length)
					throw new InvalidOperationException(StringUtility.FormatInvariant("This TextSegment overlaps with the previous TextSegment. (O = {0}, L = {1}), (O = {2}, L = {3}), Ref = {4}",
						segmentLast.Offset, segmentLast.Length, segment.Offset, segment.Length, strHeadword));

				// A row repeating the previous segment is allowed, since it carries another
				// headword. Touching is also fine: (0, 5) then (5, 3) passes, while (0, 5) then
				// (4, 3) throws.
				segmentLast = segment;
			});
		}

		/// <summary>Iterates over all TextSegments in the index</summary>
		/// <param name="action">the action to invoke for each text segment, invoked in sorted order by <c>TextSegment.Offset</c>, <c>TextSegment.PastEnd</c></param>
		public void ForEachTextSegment(Action<TextSegment, string, string> action)
		{
			using (IConnector connector = GetConnector())
			using (connector.OpenConnection())
			using (IDataReader reader = connector.ExecuteReader(InsertTableName(@"
			select TextSegmentOffset, TextSegmentPastEnd, Headword, HeadwordKey from {0}
			order by TextSegmentOffset, TextSegmentPastEnd;
			")))
			{
				while (reader.Read())
				{
					// Columns 0 and 1 hold the offset and the exclusive end.
					var segment = TextSegment.FromOffsetAndPastEnd(reader.GetValues<int, int>());
					var strHeadword = reader.GetValue<string>(2);
					var strHeadwordKey = reader.GetValue<string>(3);
					action(segment, strHeadword, strHeadwordKey);
				}
			}
		}

		/// <summary>Tests whether two TextSegmentHeadwordIndex objects are equal to each other</summary>
		public bool Equals(TextSegmentHeadwordIndex other) => base.Equals(other);

		/// <summary>The language of the headwords in the index (e.g. "en" for English)</summary>
		public LanguageName Language { get; }

		/// <summary>Returns the language name</summary>
		public override string ToString() => Language.ToString();

		private string GetHeadwordKey(string strHeadword)
		{
			// Every stored and queried key goes through this one folder, chosen at construction.
			return m_stringFolder.Fold(strHeadword);
		}

		private const long c_nHeadwordIndexVersionLanguageFolding = 4;

		private readonly StringFolder m_stringFolder;
	}
}
