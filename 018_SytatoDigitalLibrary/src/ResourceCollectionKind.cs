namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// How a resource collection gets its resources: by rules the user wrote (Custom), or implied by a
	/// tag, rating, series or system trait of the catalog records, and the containers and bundles of those.
	/// </summary>
	public enum ResourceCollectionKind
	{
		Custom,
		Tag,
		Rating,
		Series,
		System,
		User,
		Folder,
		Collection,
		TagCollection,
		RatingCollection,
		SeriesBundle,
		SavedSearch,
		Online,
	}
}
