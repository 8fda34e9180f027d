namespace Sytato.DigitalLibrary.Export
{
	/// <summary>
	/// How the value of a spreadsheet cell is written.
	/// </summary>
	public enum SpreadsheetCellType
	{
		String,
	}
}
