namespace Sytato.DigitalLibrary.ViewModels
{
	/// <summary>
	/// Display texts that stand in the string tables of Sytato.DigitalLibrary.
	/// </summary>
	public static class OurResourcesUtility
	{
		/// <summary>
		/// Gets the display title of a resource trait from its key ("ResourceTrait-" and the trait, for example
		/// "ResourceTrait-fragment-group-cairo-geniza" gives "Cairo Geniza"); Sytato.DigitalLibrary's string table spells
		/// the key with underscores. A trait without a title gives the trait itself.
		/// </summary>
		public static string GetTitleFromTrait(string strKey)
		{
			string strTitle = s_digitalLibraryResources.GetString(strKey.Replace('-', '_'));
			return strTitle ?? strKey.Substring(strKey.IndexOf('-') + 1);
		}

		static readonly global::System.Resources.ResourceManager s_digitalLibraryResources = new global::System.Resources.ResourceManager("Sytato.DigitalLibrary.OurResources", typeof(LibraryCatalog).Assembly);
	}
}
