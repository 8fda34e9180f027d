using System;
using System.IO;
using System.Threading;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Puts a newly written index in the place of another.
	/// </summary>
	public static class FileSystemIndexInfoUtility
	{
		public static void ReplaceIndex(IWorkState state, Func<bool> fnIsInsufficientDiskSpace, Logger log, string strSourceFolder, string strSourceName, string strTargetFolder, string strTargetName)
		{
			ReplaceIndex(state, fnIsInsufficientDiskSpace, log, strSourceFolder, strSourceName, false, strTargetFolder, strTargetName);
		}

		/// <summary>
		/// Waits for the target index to be free of readers, then replaces its files with the
		/// source's (copied, or else moved); stops when the work is canceled or the disk is full.
		/// </summary>
		public static void ReplaceIndex(IWorkState state, Func<bool> fnIsInsufficientDiskSpace, Logger log, string strSourceFolder, string strSourceName, bool bCopy, string strTargetFolder, string strTargetName)
		{
			var infoSource = new FileSystemIndexInfo(strSourceFolder, strSourceName);
			var infoTarget = new FileSystemIndexInfo(strTargetFolder, strTargetName);

			bool bLocked;
			var scopeLock = infoTarget.TryLockWrite(out bLocked, true);
			while (!bLocked)
			{
				if (state.Canceled)
					return;
				Thread.Sleep(100);
				scopeLock = infoTarget.TryLockWrite(out bLocked, true);
			}

			using (scopeLock)
			{
				foreach (IndexComponent component in IndexComponent.AllComponents)
				{
					if (state.Canceled || (fnIsInsufficientDiskSpace != null && fnIsInsufficientDiskSpace()))
						return;

					string strSource = infoSource.GetFilePath(component);
					string strTarget = infoTarget.GetFilePath(component);
					if (File.Exists(strTarget))
						File.Delete(strTarget);
					if (!File.Exists(strSource))
						continue;
					if (bCopy)
						File.Copy(strSource, strTarget);
					else
						File.Move(strSource, strTarget);
				}
			}

			if (log != null)
				log.Info("Replaced index {0} with {1}.", Path.Combine(strTargetFolder, strTargetName), Path.Combine(strSourceFolder, strSourceName));
		}
	}
}
