namespace Sytato.DigitalLibrary.Documents.Interlinear
{
	/// <summary>
	/// How far the work on an interlinear document has come.
	/// </summary>
	public enum InterlinearStatus
	{
		NotStarted,
		InProgress,
		Complete,
		Approved,
	}
}
