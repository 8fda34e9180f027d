/*
 * Carries one dictionary word with its SyncId and sync metadata; the constructor rejects a null
 * word or one longer than 100 characters, so 100 passes and 101 throws.
 */
using System;
using Sytato.Utility;
using Lorvinix.Sync.V3;

namespace Lorvinix.CustomDictionaryServices
{
	public sealed class WordSyncItem : CustomDictionarySyncItem
	{
		public const int MaxWordLength = 100;

		public WordSyncItem(SyncId id, bool isDeleted, long? version, string word, int? epoch, DateTimeOffset modifiedDate)
			: base(id, isDeleted, version, epoch, modifiedDate, null)
		{
			if (word == null)
				throw new ArgumentNullException("word");
			if (word.Length > MaxWordLength)
				throw new ArgumentException("word must not be longer than {0} characters.".FormatInvariant(MaxWordLength), "word");

			m_word = word;
		}

		public string Word
		{
			get { return m_word; }
		}

		/// <summary>
		/// Content matches only another WordSyncItem with the same word and the same
		/// RenderedSyncId; deletion state, version, epoch and modified date are not compared.
		/// </summary>
		protected override bool IsContentEquivalentToCore(SyncItem other)
		{
			var wordSyncItem = other as WordSyncItem;
			return wordSyncItem != null && Word == wordSyncItem.Word && RenderedSyncId == wordSyncItem.RenderedSyncId;
		}

		private readonly string m_word;
	}
}
