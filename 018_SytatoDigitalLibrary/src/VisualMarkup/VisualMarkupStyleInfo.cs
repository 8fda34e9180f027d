namespace Sytato.DigitalLibrary.VisualMarkup
{
	/// <summary>
	/// Contains information for a resource visual markup.
	/// </summary>
	public sealed class VisualMarkupStyleInfo
	{
		public VisualMarkupStyleInfo(string strPaletteName, string strMarkupName)
		{
			// Neither value is checked for null or empty.
			PaletteName = strPaletteName;
			MarkupName = strMarkupName;
		}

		/// <summary>
		/// The name of the palette.
		/// </summary>
		public string PaletteName { get; private set; }

		/// <summary>
		/// The name of the markup.
		/// </summary>
		public string MarkupName { get; private set; }
	}
}
