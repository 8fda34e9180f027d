namespace Sytato.DigitalLibrary.Atlas
{
	/// <summary>
	/// The atlas manager as other parts of the library see it.
	/// </summary>
	public interface IAtlasManager
	{
	}
}
