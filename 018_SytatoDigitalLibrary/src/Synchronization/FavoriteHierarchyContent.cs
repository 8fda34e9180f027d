
namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Content for Favorites Sync Item.
	/// </summary>
	public sealed class FavoriteHierarchyContent : SyncItemContentBase<FavoriteHierarchyContent>
	{
		/// <summary>
		/// Represents what kind of Favorite hierarchy this content is about.
		/// </summary>
		public enum FavoriteHierarchyKind
		{
			/// <summary>
			/// The enum order fixes the underlying values, Favorite as 0 and Folder as 1.
			/// Reordering the members changes those values.
			/// </summary>
			Favorite,
			Folder
		}


		/// <summary>
		/// Gets or sets whether this content is about a Folder  or a Favorite.
		/// </summary>
		public FavoriteHierarchyKind Kind { get; set; }


		/// <summary>
		/// Gets or sets the content's parent ID.
		/// </summary>
		public System.Nullable<System.Guid> ParentId { get; set; }


		/// <summary>
		/// Gets or sets the app command used to uniquely identify the document in the library, when <see cref="Kind"/> is
		/// set to <see cref="FavoriteHierarchyKind.Favorite"/>.
		/// </summary>
		public string AppCommand { get; set; }


		/// <summary>
		/// Gets or sets the resource ID for unsupported resources, when <see cref="Kind"/> is 
		/// set to <see cref="FavoriteHierarchyKind.Favorite"/>.
		/// </summary>
		public string ResourceId { get; set; }


		/// <summary>
		/// Gets or sets the index that the favorite is displayed at, when <see cref="Kind"/>  is
		/// set to <see cref="FavoriteHierarchyKind.Favorite"/>.
		/// </summary>
		public int PositionIndex { get; set; }
	}
}
