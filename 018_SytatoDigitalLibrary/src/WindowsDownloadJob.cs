using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary
{
	public sealed class WindowsDownloadJob : DownloadJob
	{
		static readonly Logger Log = LogManager.GetLogger("DownloadJob");

		internal WindowsDownloadJob(WindowsDownloadManager manager, string strName, Uri[] aUris,
			string strDownloadFolder, long? nSize, ParametersDictionary paramsProperties,
			DownloadType type, DownloadPriority priority, Guid guidBitsJob)
			: base(manager, strName, aUris, strDownloadFolder, nSize, paramsProperties, type, priority, guidBitsJob)
		{
		}

		public override DownloadStatus GetStatus()
		{
			// A job with no BITS id has never been handed to BITS yet, so it counts as pending.
			if (BitsId == Guid.Empty)
				return DownloadStatus.Pending;

			var m = (WindowsDownloadManager)Manager;

			// The second and third arguments are the results used when the job cannot be reached:
			// Unknown for the status and Pending for the other case.
			return m.InvokeWithBitsJob(this, DownloadStatus.Unknown, DownloadStatus.Pending, job =>
			{
				BitsJobState state = job.GetState();

				bool completeOrCancelFailed = false;
				DownloadStatus status = DownloadStatus.Running;

				// Work around quirk in BITS where Windows XP may think a job
				// is finished if it was started under Vista/Win7 (so its state
				// is BG_JOB_STATE_TRANSFERRED) even though the transfer was not
				// completed
				if (BitsJobState.Transferred == state)
				{
					// The job is marked completed in the manager before Complete is called, so it
					// is marked even when Complete fails below.
					Manager.SetJobCompleted(this);

					try
					{
						job.Complete();
						state = job.GetState();
					}
					catch (System.Runtime.InteropServices.COMException e)
					{
						Log.Warn("Completing BITS job failed: 0x{0:X8}", e.ErrorCode);

						// This call can fail if Windows stupidly thinks it's
						// finished; just cancel it in that case
						try { job.Cancel(); }
						catch (System.Runtime.InteropServices.COMException) { }

						// After a failed Complete the job is treated as failed; the flag skips the
						// error query, since the job may hold no BITS error.
						state = BitsJobState.Error;
						completeOrCancelFailed = true;
					}
				}

				if (BitsJobState.Error == state && !completeOrCancelFailed)
				{
					IBackgroundCopyError error = job.GetError();

					BitsErrorContext context;
					int code = error.GetError(out context);

					string description;
					// 0x0409 is the en-US language id, used so that the logged text is in English.
					try { description = error.GetErrorDescription(0x0409).Trim();/*en-US*/ }
					catch (System.Runtime.InteropServices.COMException e)
					{
						description = StringUtility.FormatInvariant("(No description available: 0x{0:X8})", e.ErrorCode);
					}

					// Log as warning since the error might be recoverable
					Log.Warn("BITS error 0x{0:X8} (context: {1}): {2}", code, context, description);
				}

				// Every state not listed here, including Transferred after a successful Complete,
				// stays Running.
				switch (state)
				{
					case BitsJobState.Acknowledged:
						status = DownloadStatus.Finished;
						break;
					case BitsJobState.Canceled:
						status = DownloadStatus.Canceled;
						break;
					case BitsJobState.Error:
						status = DownloadStatus.Failed;
						break;
				}

				if (DownloadStatus.Finished == status) // Do hash check.
				{
					// Only http and https sources are hash-checked; if any of them fails the
					// check, the whole job is failed.
					bool invalid = this.Uris.Where(u => u.Scheme == "http" || u.Scheme == "https").Any(this.IsDownloadedFileHashIncorrect);

					if (invalid) // Hashes are not equal.
						status = DownloadStatus.Failed;
				}

				return status;
			});
		}

		public override DownloadProgress GetProgress()
		{
			var startingProgress = new DownloadProgress(0, Uris.Length, 0L, Size);
			// When the job cannot be reached, it is reported as fully done, and when it has no
			// BITS id, as not started.
			var finishedProgress = new DownloadProgress(Uris.Length, Uris.Length, Size, Size);

			if (BitsId == Guid.Empty)
				return startingProgress;

			var m = (WindowsDownloadManager)Manager;

			return m.InvokeWithBitsJob(this, finishedProgress, startingProgress, job =>
			{
				BitsJobProgress progress = job.GetProgress();

				// BITS reports UInt64.MaxValue while the total size is still unknown, so only file
				// counts are reported in that case.
				if (progress.BytesTotal == UInt64.MaxValue)
				{
					return new DownloadProgress(checked((int)progress.FilesTransferred),
						checked((int)progress.FilesTotal));
				}
				else
				{
					// checked makes counts that are too large throw OverflowException instead of
					// wrapping.
					return new DownloadProgress(checked((int)progress.FilesTransferred),
						checked((int)progress.FilesTotal), checked((long)progress.BytesTransferred), checked((long)progress.BytesTotal));
				}
			});
		}

		/// <summary>
		/// Compares the downloaded file with the MD5 hash that the server gives in its Content-MD5 header; a server
		/// that gives none (or cannot be asked) leaves the file as it is, and a missing file is incorrect.
		/// </summary>
		private bool IsDownloadedFileHashIncorrect(Uri uri)
		{
			string strPath = Path.Combine(DownloadFolder, Path.GetFileName(uri.LocalPath));
			if (!File.Exists(strPath))
				return true;

			string strExpectedHash;
			try
			{
				var request = (HttpWebRequest) WebRequest.Create(uri);
				request.Method = "HEAD";
				using (var response = (HttpWebResponse) request.GetResponse())
					strExpectedHash = response.Headers["Content-MD5"];
			}
			catch (WebException ex)
			{
				Log.Warn("Could not get the hash of {0}: {1}", uri, ex.Message);
				return false;
			}
			if (string.IsNullOrEmpty(strExpectedHash))
				return false;

			using (var md5 = MD5.Create())
			using (var stream = File.OpenRead(strPath))
			{
				string strActualHash = Convert.ToBase64String(md5.ComputeHash(stream));
				if (strActualHash == strExpectedHash)
					return false;
				Log.Error("The hash of {0} is {1}, but the server gives {2}.", strPath, strActualHash, strExpectedHash);
				return true;
			}
		}
	}
}
