using System;

namespace Sytato.DigitalLibrary.VisualMarkup
{
	/// <summary>
	/// Contains the information needed to migrate a markup from Ldls3 to Lorvinix 4.
	/// </summary>
	public sealed class MarkupMigrationInfo
	{
		/// <summary>
		/// Path to the current markup style.
		/// </summary>
		public string MarkupStylePath { get; set; }

		/// <summary>
		/// The unique identifier of the resource that is highlighted.
		/// </summary>
		public string ResourceId { get; set; }

		/// <summary>
		/// The saved text selection range as returned by TextRange.ToSavedString.
		/// </summary>
		public string SavedTextRange { get; set; }

		/// <summary>
		/// The dedup key for the markup used by sync.
		/// </summary>
		public Guid SyncId { get; set; }

		/// <summary>
		/// The sync date for the markup used by sync to avoid flapping.
		/// </summary>
		public DateTime? SyncDate { get; set; }

		/// <summary>
		/// The import ID used to detect repeated imports of exactly the same highlight.
		/// </summary>
		public string ImportId { get; set; }
	}
}
