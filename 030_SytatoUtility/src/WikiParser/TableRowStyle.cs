namespace Sytato.Utility.WikiParser
{
	/// <summary>
	/// Normal is the default, so a row is plain unless marked as heading.
	/// </summary>
	public enum TableRowStyle
	{
		Normal,
		Heading
	}
}
