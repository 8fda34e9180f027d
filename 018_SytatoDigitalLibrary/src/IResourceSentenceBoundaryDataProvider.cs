namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Gives a display the sentence boundaries of its resource (held by 022's book display beside its
	/// <see cref="IResourceVerseBoundaryDataProvider"/>).
	/// </summary>
	public interface IResourceSentenceBoundaryDataProvider
	{
	}
}
