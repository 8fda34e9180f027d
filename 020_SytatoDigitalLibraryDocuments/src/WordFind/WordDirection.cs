namespace Sytato.DigitalLibrary.Documents.WordFind
{
	/// <summary>
	/// The direction a word runs in the grid (the sync contract's WordDirection by name).
	/// </summary>
	public enum WordDirection
	{
		Right,
		Left,
		Down,
		Up,
		DownRight,
		DownLeft,
		UpRight,
		UpLeft,
	}
}
