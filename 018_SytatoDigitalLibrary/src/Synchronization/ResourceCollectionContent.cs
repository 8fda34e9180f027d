using System;
using System.Linq;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Content for Collection Sync Item.
	/// </summary>
	public sealed class ResourceCollectionContent : SyncItemContentBase<ResourceCollectionContent>
	{
		/// <summary>
		/// Collections default to being excluded from parallel resources, with a value of 1.
		/// </summary>
		const int c_nExcludeFromParallelResourcesDefault = 1;


		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceCollectionContent"/> class.
		/// </summary>
		public ResourceCollectionContent()
		{
			// Set in the constructor so a collection whose content omits this field still gets 1
			// and not 0.
			this.ExcludeFromParallelResources = c_nExcludeFromParallelResourcesDefault;
		}


		/// <summary>
		/// Gets or sets whether the this collection should be excluded from parallel resources.
		/// </summary>
		public int ExcludeFromParallelResources { get; set; }


		/// <summary>
		/// Gets or sets the catalog query for resources to include in this collection.
		/// </summary>
		public string IncludedLibraryCatalogQuery { get; set; }


		/// <summary>
		/// Gets or sets the catalog query for resources to exclude from this collection.
		/// </summary>
		public string ExcludedLibraryCatalogQuery { get; set; }


		/// <summary>
		/// Gets or sets the resources to include in this collection.
		/// </summary>
		public string[] IncludedResourceIds { get; set; }


		/// <summary>
		/// Gets or sets the resources to exclude from this collection.
		/// </summary>
		public string[] ExcludedResourceIds { get; set; }


		/// <summary>
		/// Gets or sets the collections to include in this collection.
		/// </summary>
		[System.Xml.Serialization.XmlElement("IncludedCollectionId")]
		public System.Guid[] IncludedCollectionIds { get; set; }


		/// <summary>
		/// Gets or sets the collections to exclude from this collection.
		/// </summary>
		[System.Xml.Serialization.XmlElement("ExcludedCollectionId")]
		public System.Guid[] ExcludedCollectionIds { get; set; }
	}
}
