using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents.WordList
{
	/// <summary>
	/// A vocabulary list: its entries and sort order, stored by the <see cref="WordListManager"/>.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class WordListDocument : Document
	{
		/// <summary>
		/// The DocumentKind instance for this type of document.
		/// </summary>
		public static readonly DocumentKind DocumentKind = new StandardDocumentKind("WordList", dm => new WordListManager(dm));

		public static readonly string EntriesProperty = "Entries";
		public static readonly string SortDescriptionsProperty = "SortDescriptions";

		public WordListDocument(DocumentInfo info)
			: base(info)
		{
			m_entries = new List<WordListEntry>();
			m_removedEntryIds = new List<Guid>();
			m_sortDescriptions = ListUtility.EmptyIfNull<WordListSortDescription>(null);
		}

		public WordListManager WordListManager
		{
			get { return (WordListManager) Info.DocumentManager.GetDocumentKindManager(DocumentKind); }
		}

		/// <summary>
		/// The entries in the order they were added (or loaded).
		/// </summary>
		public ReadOnlyCollection<WordListEntry> GetEntries()
		{
			VerifyNotDisposed();
			return m_entries.AsReadOnly();
		}

		/// <summary>
		/// A new entry of this document with a new id; it joins the document through AddEntries.
		/// </summary>
		public WordListEntry CreateNewEntry()
		{
			DateTimeOffset now = DateTimeOffset.Now;
			return new WordListEntry(Guid.NewGuid()) { Document = this, CreatedDate = now, ModifiedDate = now };
		}

		public void AddEntries(IEnumerable<WordListEntry> entries)
		{
			VerifyNotDisposed();
			foreach (WordListEntry entry in entries)
			{
				entry.Document = this;
				m_entries.Add(entry);
			}
			using (ScopedPropertyChange(EntriesProperty))
				SetModified();
		}

		public void RemoveEntry(WordListEntry entry)
		{
			VerifyNotDisposed();
			if (m_entries.Remove(entry))
			{
				m_removedEntryIds.Add(entry.EntryId);
				using (ScopedPropertyChange(EntriesProperty))
					SetModified();
			}
		}

		public ReadOnlyCollection<WordListSortDescription> SortDescriptions
		{
			get { return m_sortDescriptions; }
			set
			{
				if (SetPropertyField(SortDescriptionsProperty, value, ref m_sortDescriptions))
					SetModified();
			}
		}

		/// <summary>
		/// The stored memorization status of each entry that has one (box 0 again for an entry edited since).
		/// </summary>
		public ReadOnlyCollection<WordListMemorizationStatus> GetMemorizationStatuses()
		{
			Dictionary<Guid, WordListEntry> entries = m_entries.ToDictionary(x => x.EntryId);
			return WordListManager.GetWordListMemorizationStatusesForDocumentId(Info.DocumentId, id => entries[id]).ToReadOnlyCollection();
		}

		protected override void LoadCore(IWorkState state)
		{
			m_entries.Clear();
			m_removedEntryIds.Clear();
			foreach (WordListEntry entry in WordListManager.GetWordListEntriesForDocumentId(Info.DocumentId).Values.OrderBy(x => x.CreatedDate))
			{
				entry.Document = this;
				m_entries.Add(entry);
			}
			m_sortDescriptions = WordListManager.GetWordListSortDescriptions(Info.DocumentId);
		}

		protected override void SaveCore()
		{
			WordListManager manager = WordListManager;
			if (manager.GetDocumentDeletionStatus(Info.DocumentId) == null)
				manager.CreateWordListDocument(Info);
			manager.SaveDocument(Info.DocumentId, Title, ImportId, m_sortDescriptions, false);
			foreach (Guid entryId in m_removedEntryIds)
				manager.DeleteWordListEntry(entryId, Info.DocumentId);
			m_removedEntryIds.Clear();
			manager.SaveEntries(m_entries, Info.DocumentId);
		}

		protected override void IndexCore(Indexer indexer, IWorkState state)
		{
		}

		readonly List<WordListEntry> m_entries;
		readonly List<Guid> m_removedEntryIds;
		ReadOnlyCollection<WordListSortDescription> m_sortDescriptions;
	}
}
