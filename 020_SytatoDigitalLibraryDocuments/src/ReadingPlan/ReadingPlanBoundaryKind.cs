namespace Sytato.DigitalLibrary.Documents.ReadingPlan
{
	/// <summary>
	/// Where a plan's readings may break.
	/// </summary>
	public enum ReadingPlanBoundaryKind
	{
		Unspecified,
		Chapter,
		Pericope,
	}
}
