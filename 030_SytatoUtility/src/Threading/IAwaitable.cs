using System.Runtime.CompilerServices;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Minimal await pattern so custom awaitables work with the await keyword.
	/// </summary>
	public interface IAwaitable
	{
		IAwaiter GetAwaiter();
	}

	public interface IAwaiter : INotifyCompletion
	{
		bool IsCompleted { get; }
		void GetResult();
	}
}

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// The await pattern for awaitables with a result.
	/// </summary>
	public interface IAwaitable<T>
	{
		IAwaiter<T> GetAwaiter();
	}

	public interface IAwaiter<T> : INotifyCompletion
	{
		bool IsCompleted { get; }
		T GetResult();
	}
}
