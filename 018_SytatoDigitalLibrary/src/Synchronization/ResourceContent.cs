namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Content for Resource sync item.
	/// </summary>
	public sealed class ResourceContent : SyncItemContentBase<ResourceContent>
	{
		/// <summary>
		/// Gets or sets whether or not the resource is a hidden workspace.
		/// </summary>
		public bool IsHidden { get; set; }


		/// <summary>
		/// Gets or sets the resource ID associated with the sync item.
		/// </summary>
		public string ResourceId { get; set; }


		/// <summary>
		/// Gets or sets the title of the resource sync item.
		/// </summary>
		public string Title { get; set; }
	}
}
