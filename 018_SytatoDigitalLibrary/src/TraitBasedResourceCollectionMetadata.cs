namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Holds the title and trait that define a collection of books.
	/// </summary>
	public class TraitBasedResourceCollectionMetadata
	{
		private readonly string m_title;
		private readonly string m_trait;

		/// <summary>
		/// Initializes a new instance of the <see cref="TraitBasedResourceCollectionMetadata"/> class.
		/// </summary>
		/// <param name="title">The title.</param>
		/// <param name="trait">The trait.</param>
		public TraitBasedResourceCollectionMetadata(string title, string trait)
		{
			// Values are stored as given, without null or empty checks, and never change after
			// construction.
			m_title = title;
			m_trait = trait;
		}

		/// <summary>
		/// Gets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title => m_title;

		/// <summary>
		/// Gets the trait.
		/// </summary>
		/// <value>The trait.</value>
		public string Trait => m_trait;
	}
}
