namespace Sytato.DigitalLibrary.Documents.Interlinear
{
	/// <summary>
	/// Where the values of an interlinear line shown in a document come from.
	/// </summary>
	public enum InterlinearDataSource
	{
		/// <summary>
		/// The line is one of the document's own lines.
		/// </summary>
		Document,
	}
}
