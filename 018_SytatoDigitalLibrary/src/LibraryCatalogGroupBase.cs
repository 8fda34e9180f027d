namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A group the library catalog's records are sorted into: by a record field, or by an additional
	/// field (licence, reading status), with the name it is shown under.
	/// </summary>
	public abstract class LibraryCatalogGroupBase
	{
		protected LibraryCatalogGroupBase(ResourceField? field, LibraryCatalogAdditionalField additionalField, string strDisplayName)
		{
			Field = field;
			AdditionalField = additionalField;
			DisplayName = strDisplayName;
		}

		public ResourceField? Field { get; }

		public LibraryCatalogAdditionalField AdditionalField { get; }

		public string DisplayName { get; }

		public override string ToString()
		{
			return DisplayName;
		}
	}
}
