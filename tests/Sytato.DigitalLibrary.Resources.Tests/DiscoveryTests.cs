using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Resources.Tests
{
	public sealed class DiscoveryTests
	{
		// The discoverer keeps a row per file it looked at (in Discovered.db of its cache folder): while the licences
		// and the file stay the same, a file its driver could not open is not opened again; a changed file is.
		[Fact]
		public void UnopenableFileIsRememberedUntilItChanges()
		{
			string strFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "023-discovery-" + Guid.NewGuid().ToString("N"))).FullName;
			string strFile = Path.Combine(strFolder, "a.lbstst");
			File.WriteAllText(strFile, "locked");
			File.WriteAllText(Path.Combine(strFolder, "other.txt"), "not ours");
			try
			{
			using (var licenseManager = new LicenseManager(Directory.CreateDirectory(Path.Combine(strFolder, "licenses")).FullName, Path.Combine(strFolder, "products")))
			{
				var driver = new CountingDriver();
				// A discoverer runs once; each discovery makes a new one over the same cache folder, as the manager does.
				Func<int> discover = () => new LocalFileResourceDiscoverer(driver, new[] { strFolder }, new[] { "*.lbstst" }, strFolder, licenseManager).DiscoverResources(WorkState.None, new DirectoryInfo(strFolder).GetFiles().Select(x => new ResourceFileInfo(x))).Count();

				Assert.Equal(0, discover());
				Assert.Equal(1, driver.Discovered);
				Assert.Equal(0, discover());
				Assert.Equal(1, driver.Discovered);

				File.AppendAllText(strFile, " and changed");
				Assert.Equal(0, discover());
				Assert.Equal(2, driver.Discovered);
			}
			}
			finally
			{
				try { Directory.Delete(strFolder, true); } catch (IOException) { }
			}
		}

		sealed class CountingDriver : ResourceDriver
		{
			public CountingDriver() : base(null, null) { }
			public int Discovered { get; private set; }
			public override string InternalName => "Test";
			public override ReadOnlyCollection<string> Names => ListUtility.CreateReadOnlyCollection("Test");
			public override string ExportedMetadataVersion => "1";
			public override Resource OpenResource(string strLocation, string strResourceId, string strResourceVersion) => null;
			public override Scope OpenResource(string strLocation, string strResourceId, string strResourceVersion, out Resource resource) { resource = null; return Scope.Empty; }
			public override Scope DiscoverResource(string strLocation, IWorkState state, out Resource resource) { Discovered++; resource = null; return Scope.Empty; }
			public override ResourceDiscoverer CreateDiscoverer() => throw new NotSupportedException();
			public override void FreeExtraResources() { }
		}
	}
}
