using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using ServiceStandIns;
using Sytato.Utility;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// 018 updates: the update manager's check for a new application installer and for resources newer on the server.
	/// Downloading them goes through the BITS download manager (Windows only), followed through the code.
	/// </summary>
	public sealed class DigitalLibraryUpdateJobsTests : IDisposable
	{
		readonly string m_folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dl-upd-" + Guid.NewGuid().ToString("N"))).FullName;

		public void Dispose()
		{
			try { Directory.Delete(m_folder, true); } catch (IOException) { }
		}

		// A check finds the newer installer and a resource not installed here; both become new updates, with the title
		// the application gives the resource, and can be queued for download.
		[Fact]
		public void UpdateCheckFindsTheInstallerAndAMissingResource()
		{
			using (var host = new ServiceHost())
			using (var licenses = new LicenseManager(Folder("Licenses"), Folder("Products")))
			using (var resources = new LocalResourceManager(Folder("ResourceManager"), new[] { Folder("Resources") }))
			using (var updates = new UpdateManager(Folder("Updates"), licenses, resources))
			{
				var callback = new Callback(new Uri(host.BaseUri, "files/"));
				var done = new ManualResetEventSlim();
				updates.UpdateCheckCompleted += (s, e) => done.Set();
				updates.Start(callback, TimeSpan.Zero);
				Assert.True(done.Wait(TimeSpan.FromSeconds(60)));

				Assert.True(updates.HasAvailableUpdates());
				Assert.Equal(new[] { "Application 2.0 Reader 2.0 1234", "MissingResource 3 Book X 10" },
					updates.GetAvailableUpdates().Select(x => x.Type + " " + x.SourceVersion + " " + x.Title + " " + x.Size).OrderBy(x => x));
				updates.QueueUpdatesForDownload(updates.GetAvailableUpdates());
				Assert.True(updates.HasQueuedUpdates());
				Assert.False(updates.HasAvailableUpdates());
			}
		}

		private string Folder(string strName)
		{
			return Directory.CreateDirectory(Path.Combine(m_folder, strName)).FullName;
		}

		/// <summary>
		/// What the application answers: one platform, the latest installer and one resource file on the stand-in host.
		/// </summary>
		private sealed class Callback : IUpdateManagerCallback
		{
			public Callback(Uri uriFiles)
			{
				m_uriFiles = uriFiles;
			}

			public ReadOnlyCollection<UpdateManagerPlatform> UpdateManagerPlatforms
			{
				get { return ListUtility.CreateReadOnlyCollection(new UpdateManagerPlatform("Desktop", "1")); }
			}

			public IHttpWebRequestFactory HttpWebRequestFactory
			{
				get { return new StandardHttpWebRequestFactory("test", null); }
			}

			public void GetInstallerDownloadInfo(AsyncWorkGroup workGroup, Action<InstallerDownloadInfo> callback)
			{
				callback(new InstallerDownloadInfo(new Version(2, 0), "Reader 2.0", 1234, new[] { new Uri(m_uriFiles, "setup.exe") }));
			}

			public void GetResourceDownloadInfo(AsyncWorkGroup workGroup, string strPlatformName, string strPlatformVersion, DateTime dtPublishedAfter, Action<ReadOnlyCollection<ResourceDownloadInfo>> callback)
			{
				// Everything published after the date asked for: the one file, then nothing newer.
				var published = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				callback(dtPublishedAfter >= published ? ListUtility.CreateReadOnlyCollection<ResourceDownloadInfo>() :
					ListUtility.CreateReadOnlyCollection(new ResourceDownloadInfo("LLS:X", "3", published, 10, new[] { new Uri(m_uriFiles, "x.lbxlls") })));
			}

			public string GetResourceTitle(string strResourceId)
			{
				return strResourceId == "LLS:X" ? "Book X" : null;
			}

			readonly Uri m_uriFiles;
		}
	}
}
