using System;
using Newtonsoft.Json;

namespace Lorvinix.Sync
{
	/// <summary>
	/// An item kept in sync with a service (the content of one row of a local store). Derived classes add
	/// their content as JSON properties; the wire form of an item is its JSON.
	/// </summary>
	public abstract class SyncItem
	{
		protected SyncItem()
		{
		}

		/// <summary>
		/// Copies the sync fields of another item (for <see cref="CloneCore"/>).
		/// </summary>
		protected SyncItem(SyncItem item)
		{
			if (item == null)
				throw new ArgumentNullException(nameof(item));
			Id = item.Id;
			IsDeleted = item.IsDeleted;
			ModifiedDate = item.ModifiedDate;
			RevisionNumber = item.RevisionNumber;
		}

		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("del")]
		public bool IsDeleted { get; set; }

		[JsonProperty("mod", NullValueHandling = NullValueHandling.Ignore)]
		public DateTimeOffset? ModifiedDate { get; set; }

		/// <summary>
		/// The service's revision of the item; null for an item the service has never had.
		/// </summary>
		[JsonProperty("version", NullValueHandling = NullValueHandling.Ignore)]
		public long? RevisionNumber { get; set; }

		/// <summary>
		/// What <see cref="IsEquivalentTo(SyncItem, EquivalenceOptions)"/> leaves out of the comparison.
		/// </summary>
		[Flags]
		public enum EquivalenceOptions
		{
			None = 0,
			IgnoreModifiedDate = 1,
			IgnoreRevisionNumber = 2,
			/// <summary>The name 020 compares under: equivalent though the modification dates differ.</summary>
			ModificationDateDifferent = IgnoreModifiedDate,
		}

		/// <summary>
		/// True if the other item has the same id, deletion, modified date, revision and content.
		/// </summary>
		public bool IsEquivalentTo(SyncItem other)
		{
			return IsEquivalentTo(other, EquivalenceOptions.None);
		}

		public bool IsEquivalentTo(SyncItem other, EquivalenceOptions options)
		{
			if (other == null || other.GetType() != GetType() || other.Id != Id || other.IsDeleted != IsDeleted)
				return false;
			if ((options & EquivalenceOptions.IgnoreModifiedDate) == 0 && other.ModifiedDate != ModifiedDate)
				return false;
			if ((options & EquivalenceOptions.IgnoreRevisionNumber) == 0 && other.RevisionNumber != RevisionNumber)
				return false;
			return IsDeleted || IsEquivalentToCore(other);
		}

		public SyncItem Clone()
		{
			return CloneCore();
		}

		/// <summary>
		/// Clears the item's user content, leaving it valid (before it is deleted from the service).
		/// </summary>
		public virtual void ClearContent()
		{
		}

		/// <summary>
		/// Throws <see cref="SyncItemException"/> if the item is not valid.
		/// </summary>
		public void Validate()
		{
			if (string.IsNullOrEmpty(Id))
				throw new SyncItemException("A sync item must have an id.");
			if (!IsDeleted)
				ValidateCore();
		}

		protected abstract bool IsEquivalentToCore(SyncItem other);

		protected abstract SyncItem CloneCore();

		protected abstract void ValidateCore();
	}
}
