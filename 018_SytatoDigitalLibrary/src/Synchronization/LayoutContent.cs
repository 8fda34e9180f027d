using System.Xml;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Content for Layouts Sync Item.
	/// </summary>
	public sealed class LayoutContent : SyncItemContentBase<LayoutContent>
	{
		/// <summary>
		/// Gets or sets the titles of the layout.
		/// </summary>
		public string Title { get; set; }


		/// <summary>
		/// Gets or sets the creation date of the layout.
		/// </summary>
		public string CreatedDate { get; set; }


		/// <summary>
		/// Gets or sets the thumbnail image generated for this layout, formatted in a stream.
		/// </summary>
		public byte[] ThumbnailData { get; set; }


		/// <summary>
		/// Gets or sets the layout serialization.
		/// </summary>
		public string Xml { get; set; }
	}
}
