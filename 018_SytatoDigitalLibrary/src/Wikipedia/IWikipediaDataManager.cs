namespace Sytato.DigitalLibrary.Wikipedia
{
	/// <summary>
	/// The local store of Wikipedia articles and images (see <see cref="WikipediaDataManager"/>).
	/// </summary>
	public interface IWikipediaDataManager
	{
	}
}
