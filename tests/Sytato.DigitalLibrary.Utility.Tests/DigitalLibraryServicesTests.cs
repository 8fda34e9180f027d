using System;
using System.IO;
using System.Linq;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	/// <summary>
	/// The services of a user (DigitalLibraryServices).
	/// </summary>
	public sealed class DigitalLibraryServicesTests : IDisposable
	{
		public DigitalLibraryServicesTests()
		{
			m_strFolder = Path.Combine(Path.GetTempPath(), "dl-services-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_strFolder);
		}

		public void Dispose()
		{
			try { Directory.Delete(m_strFolder, true); } catch (IOException) { }
		}

		// The services are created for a user: the resource manager keeps its data and discovers resources under the
		// user's data folder, and the library catalog follows that resource manager.
		[Fact]
		public void ServicesAreCreatedForTheUser()
		{
			User user;
			using (var users = new UserManager(Directory.CreateDirectory(Path.Combine(m_strFolder, "users")).FullName))
				user = users.CreateNewUser("lx-1", "local");

			using (var services = new DigitalLibraryServices(user))
			{
				string strDataPath = Path.GetFullPath(user.DataPath);
				Assert.All(services.ResourceManager.GetDiscoveryPaths(), path => Assert.StartsWith(strDataPath, path));
				Assert.True(services.ResourceManager.IsDiscoveryRequired());
				Assert.True(services.LibraryCatalog.NeedsUpdateFromResourceManager(services.ResourceManager));

				services.LibraryCatalog.UpdateFromResourceManager(services.ResourceManager, WorkState.None);
				Assert.False(services.LibraryCatalog.NeedsUpdateFromResourceManager(services.ResourceManager));
			}
		}

		// Resource files of the kinds the services' drivers read (a pericope set, a Lorvinix book) need a licence (an
		// encrypted volume) or the book engine; with neither, discovery passes over them and the library stays empty.
		[Fact]
		public void UnlicensedResourceStaysClosed()
		{
			User user;
			using (var users = new UserManager(Directory.CreateDirectory(Path.Combine(m_strFolder, "users")).FullName))
				user = users.CreateNewUser("lx-1", "local");

			using (var services = new DigitalLibraryServices(user))
			{
				string strPath = Directory.CreateDirectory(Path.Combine(m_strFolder, "extra")).FullName;
				File.WriteAllText(Path.Combine(strPath, "PERICOPES.lbspsd"), "not a volume this licence manager opens");
				File.WriteAllText(Path.Combine(strPath, "BOOK.lbxlls"), "not a book the engine opens");

				services.ResourceManager.DiscoverPathsSynchronously(strPath);

				Assert.Contains(strPath, services.ResourceManager.GetDiscoveryPaths());
				Assert.False(services.ResourceManager.IsDiscoveryRequired());
				Assert.Equal(0, services.ResourceManager.GetLatestRevisionNumber());
				// The pericope-set driver looked at the file (its discoverer keeps what it saw).
				Assert.True(File.Exists(Path.Combine(user.DataPath, "ResourceManager", "Cache", "PericopeSets", "Discovered.db")));
				Assert.False(services.LicenseManager.IsFeatureUnlocked("{A71442CF-555C-49B2-8372-4F23C8F2B174}"));
			}
		}

		// The indexer's work on a fresh user, in its order: discovery, the catalog, key links, reverse interlinears,
		// then the Bible, personal-book and library indexes are built; afterwards none needs an update.
		[Fact]
		public void EmptyLibraryIsIndexedForTheUser()
		{
			User user;
			using (var users = new UserManager(Directory.CreateDirectory(Path.Combine(m_strFolder, "users")).FullName))
				user = users.CreateNewUser("lx-1", "local");

			using (var services = new DigitalLibraryServices(user))
			{
				var state = new RunningWorkState();
				((LocalResourceManager) services.ResourceManager).DiscoverResources(state);
				services.LibraryCatalog.UpdateFromResourceManager(services.ResourceManager, state);
				services.KeyLinkManager.UpdateFromLibraryCatalog(state);
				services.ReverseInterlinearManager.UpdateFromLibraryCatalog(state);
				foreach (LibraryIndex index in new LibraryIndex[] { services.BibleIndex, services.PersonalBookIndex, services.LibraryIndex })
				{
					index.UpdateFromResourceManager(services.LibraryCatalog, services.ResourceManager, services.ReverseInterlinearManager, state, out int nIndexable, out int nMergeSources);
					Assert.Equal(0, nIndexable);
					using (var done = new System.Threading.ManualResetEvent(false))
					{
						LibraryIndexCreationResult? result = null;
						index.BuildAfterUpdate(services.ResourceManager, services.ReverseInterlinearManager, services.LibraryCatalog, state, null, r => { result = r; done.Set(); });
						Assert.True(done.WaitOne(TimeSpan.FromSeconds(60)));
						Assert.Equal(LibraryIndexCreationResult.Success, result);
					}
				}

				var needingUpdate = new[]
				{
					services.ResourceManager.IsDiscoveryRequired() ? "discovery" : null,
					services.LibraryCatalog.NeedsUpdateFromResourceManager(services.ResourceManager) ? "catalog" : null,
					services.KeyLinkManager.NeedsUpdateFromLibraryCatalog() ? "key links" : null,
					services.ReverseInterlinearManager.NeedsUpdateFromLibraryCatalog() ? "reverse interlinears" : null,
					services.BibleIndex.NeedsUpdateFromResourceManager(services.ResourceManager) ? "Bible index" : null,
					services.PersonalBookIndex.NeedsUpdateFromResourceManager(services.ResourceManager) ? "personal-book index" : null,
					services.LibraryIndex.NeedsUpdateFromResourceManager(services.ResourceManager) ? "library index" : null,
				};
				Assert.Empty(needingUpdate.Where(x => x != null));
			}
		}

		/// <summary>
		/// Work that is never paused or canceled.
		/// </summary>
		private sealed class RunningWorkState : IPausableWorkState
		{
			public bool Canceled => false;
			public void WaitWhilePaused() { }
		}

		readonly string m_strFolder;
	}
}
