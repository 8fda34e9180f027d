namespace Sytato.Utility.Threading
{
	/// <summary>
	/// The background processing modes that SetThreadPriority takes in place of a priority.
	/// </summary>
	public enum ThreadPriorityMode
	{
		ModeBackgroundBegin = 0x00010000,
		ModeBackgroundEnd = 0x00020000,
	}
}
