namespace Sytato.Utility.Windows
{
	/// <summary>
	/// The resolution a visual is rendered to a bitmap at: Screen (96 DPI), Middle (150 DPI) or Print (300 DPI), see
	/// BitmapSourceUtility.GetDpiForQuality. The other names are the spellings callers use for those three.
	/// </summary>
	public enum BitmapRenderQuality
	{
		Screen,
		Middle,
		Print,
		None = Screen,
		Low = Screen,
		Draft = Screen,
		NearestNeighbor = Screen,
		Medium = Middle,
		Antialiased = Middle,
		SmoothingAndAntiAliasing = Middle,
		RetinaDisplay = Middle,
		High = Print,
		HighQualityRead = Print,
		Best = Print,
		UltraHighQuality = Print,
	}
}
