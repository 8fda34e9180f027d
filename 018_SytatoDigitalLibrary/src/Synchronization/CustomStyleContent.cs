namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Content for Custom Style Sync Item.
	/// </summary>
	public sealed class CustomStyleContent : SyncItemContentBase<CustomStyleContent>
	{
		/// <summary>
		/// Gets or sets the name of the palette.
		/// </summary>
		public string PaletteName { get; set; }


		/// <summary>
		/// Gets or sets the title of the style.
		/// </summary>
		public string Title { get; set; }


		/// <summary>
		/// Gets or sets the import version.
		/// </summary>
		public string ImportVersion { get; set; }


		/// <summary>
		/// Gets or sets the resource markup.
		/// </summary>
		public string ResourceMarkup { get; set; }
	}
}
