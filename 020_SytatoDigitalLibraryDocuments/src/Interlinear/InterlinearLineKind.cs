namespace Sytato.DigitalLibrary.Documents.Interlinear
{
	/// <summary>
	/// What an interlinear line holds.
	/// </summary>
	public enum InterlinearLineKind
	{
		Text,
		Number,
		List,
		DataType,
	}
}
