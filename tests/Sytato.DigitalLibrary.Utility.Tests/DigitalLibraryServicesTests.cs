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

		// A resource file of a kind the services' drivers read (a pericope set) is an encrypted volume that needs a
		// licence; with none, discovery passes over it and the library stays empty.
		[Fact]
		public void UnlicensedResourceStaysClosed()
		{
			User user;
			using (var users = new UserManager(Directory.CreateDirectory(Path.Combine(m_strFolder, "users")).FullName))
				user = users.CreateNewUser("lx-1", "local");

			using (var services = new DigitalLibraryServices(user))
			{
				string strPath = services.ResourceManager.GetDiscoveryPaths().First();
				File.WriteAllText(Path.Combine(Directory.CreateDirectory(strPath).FullName, "PERICOPES.lbspsd"), "not a volume this licence manager opens");

				((LocalResourceManager) services.ResourceManager).DiscoverResources(WorkState.None);

				Assert.False(services.ResourceManager.IsDiscoveryRequired());
				Assert.Equal(0, services.ResourceManager.GetLatestRevisionNumber());
				Assert.False(services.LicenseManager.IsFeatureUnlocked("{A71442CF-555C-49B2-8372-4F23C8F2B174}"));
			}
		}

		readonly string m_strFolder;
	}
}
