using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sytato.Utility.Threading;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for directories.
	/// </summary>
	public static class DirectoryUtility
	{
		/// <summary>
		/// Lists the files directly in the folders that match any of the patterns (such as "*.db"); folders that do not
		/// exist are skipped. Stops with <see cref="OperationCanceledException"/> when the work state is canceled.
		/// </summary>
		public static IEnumerable<FileInfo> FindFileInfos(IEnumerable<string> folders, IEnumerable<string> patterns, IWorkState workState)
		{
			List<string> listPatterns = patterns.ToList();
			foreach (string strFolder in folders)
			{
				var directory = new DirectoryInfo(strFolder);
				if (!directory.Exists)
					continue;

				foreach (string strPattern in listPatterns)
				{
					foreach (FileInfo file in directory.EnumerateFiles(strPattern, SearchOption.TopDirectoryOnly))
					{
						if (workState != null && workState.Canceled)
							throw new OperationCanceledException();
						yield return file;
					}
				}
			}
		}

		/// <summary>
		/// Returns the bytes free for the current user on the drive that holds the path.
		/// </summary>
		public static long GetAvailableFreeSpace(string path)
		{
			return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path))).AvailableFreeSpace;
		}

		/// <summary>
		/// Deletes the directory and everything in it; returns false if that fails (a missing directory counts as deleted).
		/// </summary>
		public static bool TryDelete(string path)
		{
			try
			{
				if (Directory.Exists(path))
					Directory.Delete(path, true);
				return true;
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
			return false;
		}
	}
}
