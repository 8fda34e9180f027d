namespace Sytato.DigitalLibrary.Documents.Interlinear
{
	/// <summary>
	/// Information about the suggestions offered for a line of an <see cref="InterlinearDocument"/>; a line without
	/// suggestions has none (null).
	/// </summary>
	public sealed class InterlinearSuggestionInfo
	{
	}
}
