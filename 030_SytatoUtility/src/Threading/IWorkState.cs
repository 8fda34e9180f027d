namespace Sytato.Utility.Threading
{
	/// <summary>
	/// The state of a unit of work, which the work polls to learn whether it has been canceled.
	/// </summary>
	/// <remarks>The cancellation token is read through the <see cref="WorkState"/> extension, so an
	/// implementer need only say whether the work is canceled.</remarks>
	public interface IWorkState
	{
		/// <summary>
		/// True once the work has been asked to stop.
		/// </summary>
		bool Canceled { get; }
	}
}
