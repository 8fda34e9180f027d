using System.Windows;

namespace Sytato.DigitalLibrary.Controls
{
	/// <summary>
	/// Raised as LibraryCatalogView.RecordHoverEvent: the record the mouse is over, or no record id when the mouse
	/// has left the records.
	/// </summary>
	public sealed class RecordHoverEventArgs : RoutedEventArgs
	{
		public RecordHoverEventArgs()
			: base(LibraryCatalogView.RecordHoverEvent)
		{
		}

		public RecordHoverEventArgs(long nRecordId)
			: base(LibraryCatalogView.RecordHoverEvent)
		{
			RecordId = nRecordId;
		}

		public long? RecordId { get; private set; }
	}
}
