namespace Sytato.DigitalLibrary.Documents.ReadingPlan
{
	/// <summary>
	/// Whether a reading plan was made by the user or taken from a premade plan.
	/// </summary>
	public enum ReadingPlanKind
	{
		Custom,
		Premade,
	}
}
