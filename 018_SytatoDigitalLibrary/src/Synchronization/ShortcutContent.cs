namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Content for ShortCut Sync Item.
	/// </summary>
	public sealed class ShortcutContent : SyncItemContentBase<ShortcutContent>
	{
		/// <summary>
		/// Gets or sets the uniform resource identitifer that represents the shortcut image.
		/// </summary>
		public string IconUri { get; set; }


		/// <summary>
		/// Gets or sets how the shortcut's label and image are displayed.
		/// </summary>
		public int DisplayFlags { get; set; }


		/// <summary>
		/// Gets or sets the custom label used in lieu of the <see cref="DisplayFlags"/>.
		/// </summary>
		public string CustomLabel { get; set; }


		/// <summary>
		/// Gets or sets the app command used to uniquely identify the document in the library, when the shortcut kind is 
		/// set to <see cref="Sytato.DigitalLibrary.ShortcutKind.Address"/>.
		/// </summary>
		public string AppCommand { get; set; }


		/// <summary>
		/// Gets or sets the resource ID for unsupported resources, when the shortcut kind is 
		/// set to <see cref="Sytato.DigitalLibrary.ShortcutKind.Address"/>.
		/// </summary>
		public string ResourceId { get; set; }


		/// <summary>
		/// Gets or sets the index that the shortcut is displayed at, when the shortcut kind is 
		/// set to <see cref="Sytato.DigitalLibrary.ShortcutKind.Address"/>.
		/// </summary>
		public int PositionIndex { get; set; }


		/// <summary>
		/// Gets or sets the bytes associated with the icon for this shortcut.
		/// </summary>
		public byte[] IconBytes { get; set; }
	}
}
