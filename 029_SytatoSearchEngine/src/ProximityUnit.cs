namespace Sytato.SearchEngine
{
	/// <summary>
	/// None is zero, meaning no unit has been given.
	/// </summary>
	public enum ProximityUnit
	{
		None = 0,
		Character,
		Word,
		Words = Word,
		Scripture = Word,
		// Within the same article (the media search's unit).
		Articles = 3
	}
}
