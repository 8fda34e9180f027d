/*
 * Provides an abstract base for a synchronized entity whose content is of type TContent, where
 * public Create and Update delegate to the subclass hooks OnCreate and OnUpdate. Exceptions other
 * than SyncUpdateException pass through both wrappers without logging. Dispose follows the
 * standard pattern, calling the overridable Dispose(bool) with true and then suppressing
 * finalization.
 */
using System;


using Sytato.Utility.Logging;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Create and Update log SyncUpdateException and then rethrow it, so callers can tell a
	/// failed sync from a successful one.
	/// </summary>
	public abstract class SyncEntityBase<TContent> : IDisposable where TContent : class, new()
	{
		/// <summary>
		/// Type.Name of a generic type omits its type arguments, so every closed SyncEntityBase
		/// shares the logger name SyncEntityBase`1.
		/// </summary>
		private static readonly Logger Log = LogManager.GetLogger(typeof(SyncEntityBase<TContent>).Name);

		public void Create(ISyncItem syncItem, TContent content)
		{
			try
			{
				OnCreate(syncItem, content);
			}
			catch (SyncUpdateException ex)
			{
				string msg = StringUtility.FormatInvariant("Error creating new sync item from repository content - {0}", ex);
				Log.Error(msg);
				// A bare throw keeps the original stack trace for callers.
				throw;
			}
		}

		public void Update(ISyncItem syncItem, TContent content)
		{
			try
			{
				OnUpdate(syncItem, content);
			}
			catch (SyncUpdateException ex)
			{
				string msg = StringUtility.FormatInvariant("Error updating sync item from repository content - {0}", ex);
				Log.Error(msg);
				throw;
			}
		}

		public abstract void Delete(SyncAction syncActionResponsible);

		public abstract void OnCreate(ISyncItem syncItem, TContent content);
		public abstract void OnUpdate(ISyncItem syncItem, TContent content);

		public abstract SyncState SyncState { get; }
		public abstract bool Exists { get; }
		public abstract bool IsMarkedForDelete { get; }

		public abstract void UpdateSyncState(SyncState syncState);
		public abstract void UpdateSyncDate(DateTime dtSyncDate);

		public abstract void UpdateFromConflict(string strNewSyncId, string strNewTitle, DateTime dtSyncDate);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Empty by default, so subclasses override it to release their own resources.
		/// </summary>
		protected virtual void Dispose(bool disposing) {}
	}
}
