using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Documents.Clippings
{
	/// <summary>
	/// One clipping of a <see cref="ClippingsDocument"/>: an excerpt of a resource (its id and the
	/// positions where the excerpt starts and ends) with a title, the excerpt's rich text, notes and
	/// tags, as the clippings store keeps it (row id, sync id and rank in the document).
	/// </summary>
	public sealed class Clipping : INotifyPropertyChanged
	{
		public Clipping(string resourceId, ReadOnlyCollection<RichTextElement> title, DateTime createdAt, string startPosition, string endPosition,
			ReadOnlyCollection<RichTextElement> content, ReadOnlyCollection<RichTextElement> notes, ReadOnlyCollection<string> tags,
			long clippingId, Guid syncId, long rank)
		{
			ResourceId = resourceId;
			Title = title;
			CreatedAt = createdAt;
			StartPosition = startPosition;
			EndPosition = endPosition;
			Content = content;
			Notes = notes;
			Tags = tags ?? new ReadOnlyCollection<string>(new string[0]);
			m_clippingId = clippingId;
			SyncId = syncId;
			Rank = rank;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public string ResourceId { get; }

		public ReadOnlyCollection<RichTextElement> Title { get; }

		public DateTime CreatedAt { get; }

		public string StartPosition { get; }

		/// <summary>
		/// Null when the excerpt has no end position.
		/// </summary>
		public string EndPosition { get; }

		public ReadOnlyCollection<RichTextElement> Content { get; }

		/// <summary>
		/// Null when the clipping has no notes.
		/// </summary>
		public ReadOnlyCollection<RichTextElement> Notes { get; }

		/// <summary>
		/// Empty when the clipping has no tags (the store reads none as null; its callers go through the tags as they are).
		/// </summary>
		public ReadOnlyCollection<string> Tags { get; }

		/// <summary>
		/// The clipping's row in the store; 0 until it is first saved.
		/// </summary>
		public long ClippingId
		{
			get { return m_clippingId; }
			set { m_clippingId = value; }
		}

		public Guid SyncId { get; }

		public long Rank { get; set; }

		/// <summary>
		/// True until the clipping has a row in the store.
		/// </summary>
		public bool IsNew
		{
			get { return m_clippingId == 0; }
		}

		/// <summary>
		/// True when the clipping has changes (or a deletion) that the next save writes.
		/// </summary>
		public bool IsEdited
		{
			get { return m_bEdited; }
			set
			{
				if (m_bEdited != value)
				{
					m_bEdited = value;
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsEdited)));
				}
			}
		}

		/// <summary>
		/// Points the clipping at the row a save wrote it to (a deleted row brought back is another row).
		/// </summary>
		public void UpdateClippingId(long clippingId)
		{
			m_clippingId = clippingId;
		}

		long m_clippingId;
		bool m_bEdited;
	}
}
