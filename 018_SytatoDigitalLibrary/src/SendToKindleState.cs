namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Where a resource stands in being sent to a Kindle (see <see cref="SendToKindleManager"/>).
	/// </summary>
	public enum SendToKindleState
	{
		Unsendable,
		AccountLink,
		CanSend,
		Ready,
		Sending,
		Processing,
		Sent,
		Failed,
		Error,
		SendError,
		ResponseError,
	}
}
