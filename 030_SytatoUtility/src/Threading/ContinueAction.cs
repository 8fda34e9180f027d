namespace Sytato.Utility.Threading
{
	/// <summary>
	/// What an <see cref="AsyncAction"/> tells the engine when it starts.
	/// </summary>
	public enum ContinueAction
	{
		/// <summary>
		/// The work continues at once, on the thread that started the action.
		/// </summary>
		Immediate,

		/// <summary>
		/// The action continues the work later, through its continue callback.
		/// </summary>
		Future,

		/// <summary>
		/// The sequence is finished; a result action's value becomes the work item's result.
		/// </summary>
		Completed,
	}
}
