namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A standard paper size (see <see cref="StandardPageSize"/>).
	/// </summary>
	public enum StandardPageSizeKind
	{
		NorthAmericaLetter,
		NorthAmericaTabloid,
		IsoA4,
		IndexCardStandard,
		IndexCard4x6,
	}

	public enum StandardPageOrientationKind
	{
		Portrait,
		Landscape,
	}

	/// <summary>
	/// A standard set of page margins (see <see cref="StandardPageMargins"/>).
	/// </summary>
	public enum StandardPageMarginsKind
	{
		Default,
		Normal,
		Narrow,
		Moderate,
		Wide,
	}
}
