namespace Sytato.DigitalLibrary.Statistics
{
	/// <summary>
	/// How much usage feedback the user allows to be sent.
	/// </summary>
	public enum FeedbackLevel
	{
		None,
		All,
	}
}
