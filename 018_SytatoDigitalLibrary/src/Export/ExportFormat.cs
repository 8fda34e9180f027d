namespace Sytato.DigitalLibrary.Export
{
	/// <summary>
	/// The formats a document can be exported to.
	/// </summary>
	public enum ExportFormat
	{
		Text,
		Html,
		Rtf,
		FlowDocument,
		iCal,
		SpreadSheet,
	}
}
