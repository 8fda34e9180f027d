using System;
using System.Threading;

namespace Sytato.Utility
{
	/// <summary>
	/// Takes a <see cref="ReaderWriterLockSlim"/> for the length of a using block. In the root namespace, where 020's
	/// callers see it without importing Sytato.Utility.Threading.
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

		/// <summary>
		/// Enters the upgradeable read lock; disposing the result exits it.
		/// </summary>
		public static IDisposable AcquireUpgradeableReadLock(this ReaderWriterLockSlim rwLock)
		{
			rwLock.EnterUpgradeableReadLock();
			return Scope.Create(rwLock.ExitUpgradeableReadLock);
		}
	}
}
