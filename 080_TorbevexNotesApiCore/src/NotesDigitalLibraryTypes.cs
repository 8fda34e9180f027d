using System;
using System.Collections.Generic;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// The user's preferred Bible data types (in order) and Bible book order.
	/// </summary>
	public sealed class DataTypePreferences
	{
		public IReadOnlyList<string> BibleDataTypes { get; set; }
		public IReadOnlyList<int> BibleBooks { get; set; }
	}

	/// <summary>
	/// A milestone of a reference in one data type, with the sort keys of its start and end.
	/// </summary>
	public sealed class ReferenceMilestone
	{
		public string Name { get; set; }
		public byte[] StartSortKey { get; set; }
		public byte[] PastEndSortKey { get; set; }
	}

	/// <summary>
	/// A text range to convert to a resource version: indexed (offset, length, version) or saved.
	/// </summary>
	public sealed class TextRangeRequest
	{
		public string ResourceId { get; set; }
		public string ResourceVersion { get; set; }
		public int? IndexedOffset { get; set; }
		public int? IndexedLength { get; set; }
		public string IndexedVersion { get; set; }
		public string Saved { get; set; }
		public string InputId { get; set; }
	}

	/// <summary>
	/// A text range in a resource version, with the reference it covers, if any.
	/// </summary>
	public sealed class TextRangeResponse
	{
		public int? IndexedOffset { get; set; }
		public int? IndexedLength { get; set; }
		public string Reference { get; set; }
	}

	/// <summary>
	/// A set of word numbers (positions in a word-number corpus), stored as a blob.
	/// </summary>
	public sealed class WordNumberSet
	{
		public WordNumberSet(IReadOnlyList<int> wordNumbers)
		{
			WordNumbers = wordNumbers ?? throw new ArgumentNullException(nameof(wordNumbers));
		}

		public IReadOnlyList<int> WordNumbers { get; }

		public int Count => WordNumbers.Count;

		/// <summary>
		/// The blob form: the word numbers as little-endian 32-bit integers.
		/// </summary>
		public byte[] Save()
		{
			var bytes = new byte[WordNumbers.Count * 4];
			for (int i = 0; i < WordNumbers.Count; i++)
				BitConverter.GetBytes(WordNumbers[i]).CopyTo(bytes, i * 4);
			return bytes;
		}

		/// <summary>
		/// Reads the blob form; null if it is not one.
		/// </summary>
		public static WordNumberSet TryLoad(byte[] bytes)
		{
			if (bytes == null || bytes.Length % 4 != 0)
				return null;
			var wordNumbers = new int[bytes.Length / 4];
			for (int i = 0; i < wordNumbers.Length; i++)
				wordNumbers[i] = BitConverter.ToInt32(bytes, i * 4);
			return new WordNumberSet(wordNumbers);
		}
	}

	/// <summary>
	/// The milestones of a resource version that notes markup looks for: how many reference and headword milestones
	/// it has and in which data types and languages.
	/// </summary>
	public sealed class MilestonesData
	{
		public int ReferenceMilestoneCount { get; set; }
		public IReadOnlyList<string> ReferenceDataTypes { get; set; }
		public int HeadwordMilestoneCount { get; set; }
		public IReadOnlyList<string> HeadwordLanguages { get; set; }
	}

	/// <summary>
	/// Not read by any caller; the client repository imports the name (a using alias).
	/// </summary>
	public sealed class GetNotesResponse
	{
	}

	/// <summary>
	/// Not read by any caller; the client repository imports the name (a using alias).
	/// </summary>
	public sealed class GetNotebooksResponse
	{
	}

	/// <summary>
	/// Not read by any caller; the client repository imports the name (a using alias).
	/// </summary>
	public sealed class GetNoteStatisticsResponse
	{
	}
}
