/*
 * Exercises LocalResourceManager against a fresh temporary folder per test instance: a Resources
 * subfolder is the one path the manager scans, and a ResourceManager subfolder holds the manager's
 * own store. CreateManager registers a TestDriver whose discoverer claims only ".testres" files.
 * Discover runs background discovery and blocks until IsDiscoveringChanged reports the end.
 * Revisions formats GetRevisions results as "revision id version" strings, so each assertion
 * compares plain arrays.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// The resource manager of a user (LocalResourceManager): discovery through the drivers, revisions, hidden resources.
	/// </summary>
	public sealed class ResourceManagerTests : IDisposable
	{
		public ResourceManagerTests()
		{
			// The "N" GUID format gives a unique folder name, so test instances never share files
			// or a manager store.
			m_strFolder = Path.Combine(Path.GetTempPath(), "dl-rm-" + Guid.NewGuid().ToString("N"));
			m_strResources = Directory.CreateDirectory(Path.Combine(m_strFolder, "Resources")).FullName;
			Directory.CreateDirectory(Path.Combine(m_strFolder, "ResourceManager"));
		}

		public void Dispose()
		{
			// Only IOException is swallowed, so a file still held open does not fail the test; any
			// other exception still propagates.
			try { Directory.Delete(m_strFolder, true); } catch (IOException) { }
		}

		// Discovery started as the indexer starts it finds each file a driver claims; each resource added, changed or
		// gone becomes one revision, and a resource opens through the driver that found it, at its location.
		[Fact]
		public void DiscoveryFindsFilesThroughTheDriverAsRevisions()
		{
			File.WriteAllText(Path.Combine(m_strResources, "a.testres"), "TEST:A|1");
			// The content has the same format as a resource, but the discoverer filters on
			// extension, so this file must yield no revision.
			File.WriteAllText(Path.Combine(m_strResources, "ignored.txt"), "TEST:X|1");
			using (var manager = CreateManager(out TestDriver driver))
			{
				Assert.True(manager.IsDiscoveryRequired());
				Discover(manager);
				Assert.False(manager.IsDiscoveryRequired());
				// After the first discovery there is exactly one revision, numbered 1, for TEST:A
				// at version 1.
				Assert.Equal(new[] { "1 TEST:A 1" }, Revisions(manager, 0));

				manager.OpenResource("TEST:A");
				// The driver receives the full path recorded at discovery, followed by the id and
				// version.
				Assert.Equal(Path.Combine(m_strResources, "a.testres") + " TEST:A 1", driver.Opened.Single());
				Assert.Null(manager.OpenResource("TEST:NONE"));

				// Rewriting a.testres with version 2 and adding b.testres must make the manager
				// report that discovery is needed again.
				File.WriteAllText(Path.Combine(m_strResources, "a.testres"), "TEST:A|2");
				File.WriteAllText(Path.Combine(m_strResources, "b.testres"), "TEST:B|1");
				Assert.True(manager.IsDiscoveryRequired());
				Discover(manager);
				// Revisions after number 1 are expected in order: the changed TEST:A as revision 2
				// and the new TEST:B as revision 3.
				Assert.Equal(new[] { "2 TEST:A 2", "3 TEST:B 1" }, Revisions(manager, 1));

				File.Delete(Path.Combine(m_strResources, "a.testres"));
				Discover(manager);
				// The deleted TEST:A becomes revision 4 with an empty version. Asking from 0 lists
				// one entry per resource, its latest, so A's revisions 1 and 2 no longer appear.
				Assert.Equal(new[] { "3 TEST:B 1", "4 TEST:A " }, Revisions(manager, 0));
				Assert.Equal(4, manager.GetLatestRevisionNumber());
			}

			// The resources and their revisions are kept in the manager's folder.
			using (var manager = CreateManager(out TestDriver driver))
			{
				Assert.Equal(4, manager.GetLatestRevisionNumber());
				Assert.False(manager.IsDiscoveryRequired());
			}
		}

		// A canceled discovery changes nothing: no revision, and discovery is still required.
		[Fact]
		public void CanceledDiscoveryChangesNothing()
		{
			File.WriteAllText(Path.Combine(m_strResources, "a.testres"), "TEST:A|1");
			using (var manager = CreateManager(out TestDriver driver))
			using (var cancellation = new CancellationTokenSource())
			{
				// The token is canceled before the call, so discovery sees cancellation from its
				// start.
				cancellation.Cancel();
				// DiscoverResources runs synchronously on this thread, unlike
				// StartResourceDiscovery.
				manager.DiscoverResources(WorkState.FromCancellationToken(cancellation.Token));
				Assert.Equal(0, manager.GetLatestRevisionNumber());
				Assert.True(manager.IsDiscoveryRequired());
			}
		}

		// Hiding a resource is remembered (with its title) until it is shown again; each change raises ResourceHidden.
		[Fact]
		public void HiddenResourcesAreKeptUntilShown()
		{
			using (var manager = CreateManager(out TestDriver driver))
			{
				var events = new List<string>();
				manager.ResourceHidden += (s, e) => events.Add(e.ResourceId + " " + e.IsHidden);

				manager.UpdateHiddenResource("TEST:A", "Title A", true);
				// The second, identical hide must not raise another event: the expected event list
				// below holds only two entries.
				manager.UpdateHiddenResource("TEST:A", "Title A", true);
				Assert.True(manager.IsResourceHidden("TEST:A"));
				Assert.False(manager.IsResourceHidden("TEST:B"));
				Assert.Equal("Title A", manager.GetHiddenResources(WorkState.None).Single().Title);

				// The title is passed as null when a resource is shown again.
				manager.UpdateHiddenResource("TEST:A", null, false);
				Assert.Empty(manager.GetHiddenResourceIds(WorkState.None));
				Assert.Equal(new[] { "TEST:A True", "TEST:A False" }, events);
			}
		}

		private LocalResourceManager CreateManager(out TestDriver driver)
		{
			// The store folder comes first, then the paths to scan, here only the Resources
			// folder.
			var manager = new LocalResourceManager(Path.Combine(m_strFolder, "ResourceManager"), new[] { m_strResources });
			// The driver is returned through the out parameter so a test can inspect the opens it
			// recorded.
			driver = new TestDriver(manager);
			manager.AddResourceDriver(driver);
			return manager;
		}

		/// <summary>
		/// Starts discovery and waits for its end, as the indexer does.
		/// </summary>
		private static void Discover(ResourceManager manager)
		{
			using (var done = new ManualResetEvent(false))
			{
				// The handler runs on every change of IsDiscovering; only the change to false sets
				// the event, so the change at start is ignored.
				EventHandler handler = (s, e) => { if (!((ResourceManager) s).IsDiscovering) done.Set(); };
				manager.IsDiscoveringChanged += handler;
				// The handler is attached before discovery starts so the end cannot be missed;
				// true means discovery started.
				Assert.True(manager.StartResourceDiscovery());
				// The 30-second limit turns a hang into a test failure instead of a blocked run.
				Assert.True(done.WaitOne(TimeSpan.FromSeconds(30)));
				manager.IsDiscoveringChanged -= handler;
			}
		}

		private static string[] Revisions(ResourceManager manager, long nKnown)
		{
			// Revisions newer than nKnown are requested, at most 10, each formatted as number, id
			// and version.
			return manager.GetRevisions(nKnown, 10).Select(x => x.Revision + " " + x.ResourceId + " " + x.ResourceVersion).ToArray();
		}

		/// <summary>
		/// A driver of "*.testres" files holding "id|version"; it records each resource it is asked to open.
		/// </summary>
		private sealed class TestDriver : ResourceDriver
		{
			public TestDriver(ResourceManager manager)
				: base(manager, null)
			{
			}

			public List<string> Opened { get; } = new List<string>();

			public override string InternalName => "Test";
			public override ReadOnlyCollection<string> Names => ListUtility.CreateReadOnlyCollection("Test");
			public override string ExportedMetadataVersion => "1";

			public override Resource OpenResource(string strLocation, string strResourceId, string strResourceVersion)
			{
				Opened.Add(strLocation + " " + strResourceId + " " + strResourceVersion);
				return null;
			}

			public override Scope OpenResource(string strLocation, string strResourceId, string strResourceVersion, out Resource resource)
			{
				// The scoped overload goes through the unscoped one, so both record the open; no
				// scope is held.
				resource = OpenResource(strLocation, strResourceId, strResourceVersion);
				return Scope.Empty;
			}

			/// <summary>
			/// These tests expect discovery to go through CreateDiscoverer; any call here fails
			/// with NotSupportedException.
			/// </summary>
			public override Scope DiscoverResource(string strLocation, IWorkState state, out Resource resource) => throw new NotSupportedException();
			public override ResourceDiscoverer CreateDiscoverer() => new TestDiscoverer(this);
			public override void FreeExtraResources() { }
		}

		private sealed class TestDiscoverer : ResourceDiscoverer
		{
			public TestDiscoverer(TestDriver driver)
			{
				m_driver = driver;
			}

			protected override IEnumerable<DiscoveredResourceInfo> DiscoverResourcesCore(IWorkState state, IEnumerable<ResourceFileInfo> fileInfos)
			{
				// Extension includes the leading dot and is compared with a case-sensitive ==, so
				// "A.TESTRES" would not be claimed.
				foreach (ResourceFileInfo info in fileInfos.Where(x => x.Extension == ".testres"))
				{
					// "TEST:A|1" splits into "TEST:A" and "1". A file must hold at least one '|',
					// or parts[1] is out of range; any further segments are ignored.
					string[] parts = File.ReadAllText(info.FullName).Split('|');
					// The location reported is the file's full path, which is what OpenResource
					// later receives.
					yield return new DiscoveredResourceInfo(parts[0], parts[1], info.FullName, m_driver.ExportedMetadataVersion);
				}
			}

			readonly TestDriver m_driver;
		}

		readonly string m_strFolder;
		readonly string m_strResources;
	}
}
