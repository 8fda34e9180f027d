namespace Sytato.Utility.Threading
{
	/// <summary>
	/// The result of awaiting a switch of thread; pass it to <see cref="AsyncMethodContext.Switch"/>.
	/// </summary>
	public struct SwitchToken
	{
	}
}
