using System;
using System.IO;
using System.Runtime.InteropServices;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Downloads through the Windows Background Intelligent Transfer Service (BITS, a COM service):
	/// each job becomes a BITS job whose id is kept in the Jobs table. BITS exists only on Windows;
	/// elsewhere starting a job fails and the jobs report their fallback status.
	/// </summary>
	public sealed class WindowsDownloadManager : DownloadManager
	{
		public WindowsDownloadManager(string strDownloadManagerFolder, IHttpWebRequestFactory factory)
			: base(strDownloadManagerFolder, factory)
		{
		}

		/// <summary>
		/// Hands the job to BITS (creating its BITS job the first time) and resumes it.
		/// </summary>
		public override bool StartJob(DownloadJob job)
		{
			try
			{
				IBackgroundCopyManager manager = CreateBitsManager();
				IBackgroundCopyJob bitsJob;
				if (job.BitsId == Guid.Empty)
				{
					Guid guidBitsId;
					manager.CreateJob(job.Name, BitsJobType.Download, out guidBitsId, out bitsJob);
					Directory.CreateDirectory(job.DownloadFolder);
					foreach (Uri uri in job.Uris)
						bitsJob.AddFile(uri.AbsoluteUri, Path.Combine(job.DownloadFolder, Path.GetFileName(uri.LocalPath)));
					bitsJob.SetPriority(job.Priority == DownloadPriority.Foreground ? BitsJobPriority.Foreground : BitsJobPriority.Normal);

					using (IConnector conn = Database.CreateConnector())
					using (conn.OpenConnection())
						conn.ExecuteNonQuery("update Jobs set BitsId = @BitsId where Name = @Name;", "BitsId", guidBitsId.ToString(), "Name", job.Name);
					job.BitsId = guidBitsId;
				}
				else
				{
					Guid guidBitsId = job.BitsId;
					manager.GetJob(ref guidBitsId, out bitsJob);
				}
				bitsJob.Resume();
				return true;
			}
			catch (Exception ex) when (ex is COMException || ex is InvalidCastException || ex is NotSupportedException || ex is TypeLoadException)
			{
				Log.Error("Starting download job '{0}' failed: {1}", job.Name, ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Cancels the job's BITS job, if any, and removes the job.
		/// </summary>
		public override void RemoveJob(DownloadJob job)
		{
			if (job.BitsId != Guid.Empty)
			{
				InvokeWithBitsJob(job, false, false, bitsJob =>
				{
					bitsJob.Cancel();
					return true;
				});
			}
			using (IConnector conn = Database.CreateConnector())
			using (conn.OpenConnection())
				conn.ExecuteNonQuery("delete from Jobs where Name = @Name;", "Name", job.Name);
		}

		protected override DownloadJob DoCreateDownloadJob(DownloadManager mgr, string strJobName, Uri[] aUris, string strDownloadFolder, long? nSize,
			ParametersDictionary paramsProperties, DownloadType type, DownloadPriority priority, Guid guid)
		{
			return new WindowsDownloadJob((WindowsDownloadManager) mgr, strJobName, aUris, strDownloadFolder, nSize, paramsProperties, type, priority, guid);
		}

		/// <summary>
		/// Calls the function with the job's BITS job; returns the first value if BITS has no such job and
		/// the second if BITS can't be reached.
		/// </summary>
		internal T InvokeWithBitsJob<T>(DownloadJob job, T valueIfJobNotFound, T valueIfUnavailable, Func<IBackgroundCopyJob2, T> func)
		{
			IBackgroundCopyManager manager;
			try
			{
				manager = CreateBitsManager();
			}
			catch (Exception ex) when (ex is COMException || ex is InvalidCastException || ex is NotSupportedException || ex is TypeLoadException)
			{
				Log.Warn("BITS is not available: {0}", ex.Message);
				return valueIfUnavailable;
			}

			IBackgroundCopyJob bitsJob;
			try
			{
				Guid guidBitsId = job.BitsId;
				manager.GetJob(ref guidBitsId, out bitsJob);
			}
			catch (COMException ex) when (ex.ErrorCode == c_hrBitsJobNotFound)
			{
				return valueIfJobNotFound;
			}
			return func((IBackgroundCopyJob2) bitsJob);
		}

		private static IBackgroundCopyManager CreateBitsManager()
		{
			Type type = Type.GetTypeFromCLSID(s_clsidBackgroundCopyManager, true);
			return (IBackgroundCopyManager) Activator.CreateInstance(type);
		}

		/// <summary>
		/// BG_E_NOT_FOUND: the requested job was not found.
		/// </summary>
		const int c_hrBitsJobNotFound = unchecked((int) 0x80200001);

		static readonly Guid s_clsidBackgroundCopyManager = new Guid("4991D34B-80A1-4291-83B6-3328366B9097");
		static readonly Logger Log = LogManager.GetLogger("WindowsDownloadManager");
	}

	/// <summary>
	/// The BITS service (COM interface IBackgroundCopyManager), in native vtable order.
	/// </summary>
	[ComImport]
	[Guid("5CE34C0D-0DC9-4C1F-897C-DAA1B78CEE7C")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IBackgroundCopyManager
	{
		void CreateJob([MarshalAs(UnmanagedType.LPWStr)] string strDisplayName, BitsJobType type, out Guid pJobId, [MarshalAs(UnmanagedType.Interface)] out IBackgroundCopyJob ppJob);

		void GetJob([In] ref Guid jobId, [MarshalAs(UnmanagedType.Interface)] out IBackgroundCopyJob ppJob);
	}
}
