using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// What <see cref="UpdateManager"/> asks of the application: the platforms whose resources it
	/// updates, where the latest installer and resource files are, resource titles, and how to make web
	/// requests.
	/// </summary>
	public interface IUpdateManagerCallback
	{
		ReadOnlyCollection<UpdateManagerPlatform> UpdateManagerPlatforms { get; }

		IHttpWebRequestFactory HttpWebRequestFactory { get; }

		/// <summary>
		/// Looks up the latest installer in the work group and hands it (or null) to the callback.
		/// </summary>
		void GetInstallerDownloadInfo(AsyncWorkGroup workGroup, Action<InstallerDownloadInfo> callback);

		/// <summary>
		/// Looks up the files of the platform's resources published after the date and hands them to
		/// the callback.
		/// </summary>
		void GetResourceDownloadInfo(AsyncWorkGroup workGroup, string strPlatformName, string strPlatformVersion, DateTime dtPublishedAfter, Action<ReadOnlyCollection<ResourceDownloadInfo>> callback);

		string GetResourceTitle(string strResourceId);
	}

	/// <summary>
	/// Where to download an application installer.
	/// </summary>
	public sealed class InstallerDownloadInfo
	{
		public InstallerDownloadInfo(Version version, string strTitle, long? nSize, IEnumerable<Uri> uris)
		{
			Version = version;
			Title = strTitle;
			Size = nSize;
			Uris = new List<Uri>(uris).AsReadOnly();
		}

		public Version Version { get; }

		public string Title { get; }

		public long? Size { get; }

		public ReadOnlyCollection<Uri> Uris { get; }
	}
}
