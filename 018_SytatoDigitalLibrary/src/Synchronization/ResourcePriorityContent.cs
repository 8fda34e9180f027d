namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Content for Resource Priority Items.
	/// </summary>
	public sealed class ResourcePriorityContent : SyncItemContentBase<ResourcePriorityContent>
	{
		/// <summary>
		/// Gets or sets the unique resource priority id.
		/// </summary>
		public System.Guid Id { get; set; }


		/// <summary>
		/// Gets or sets the resource this content describes.
		/// </summary>
		public string ResourceId { get; set; }


		/// <summary>
		/// Gets or sets the rank.
		/// </summary>
		public int Rank { get; set; }


		/// <summary>
		/// Gets or sets the name of the parallel resource's collection.
		/// </summary>
		public string CollectionName { get; set; }


		/// <summary>
		/// Gets or sets the data type.
		/// </summary>
		public string DataType { get; set; }


		/// <summary>
		/// Gets or sets the document language.
		/// </summary>
		public string Language { get; set; }


		/// <summary>
		/// Gets or sets the reference.
		/// </summary>
		public string Reference { get; set; }


		/// <summary>
		/// Gets or sets the source resource for which the parallel is linked to.
		/// </summary>
		public string SourceResourceId { get; set; }
	}
}
