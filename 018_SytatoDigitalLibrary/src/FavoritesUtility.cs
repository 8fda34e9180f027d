namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Values shared by the favorites code.
	/// </summary>
	public static class FavoritesUtility
	{
		/// <summary>
		/// The gap left between the ranks of neighbouring favorites, so one can be put between two
		/// others without renumbering.
		/// </summary>
		public const long DefaultRankGap = 1000;
	}
}
