using System;
using System.Threading;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Takes a <see cref="ReaderWriterLockSlim"/> for the length of a using block.
	/// </summary>
	public static class ReaderWriterLockSlimUtility
	{
		/// <summary>
		/// Enters the read lock; disposing the result exits it.
		/// </summary>
		public static IDisposable AcquireReadLock(this ReaderWriterLockSlim rwLock)
		{
			rwLock.EnterReadLock();
			return Scope.Create(rwLock.ExitReadLock);
		}

		/// <summary>
		/// Enters the write lock; disposing the result exits it.
		/// </summary>
		public static IDisposable AcquireWriteLock(this ReaderWriterLockSlim rwLock)
		{
			rwLock.EnterWriteLock();
			return Scope.Create(rwLock.ExitWriteLock);
		}
	}
}
