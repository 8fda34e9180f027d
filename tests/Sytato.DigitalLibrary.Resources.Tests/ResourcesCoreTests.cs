/*
 * Tests resource core helpers: position strings written and read back with and without durable
 * context, metadata read from a resource XML document, and a ResourceCache that shares one
 * resource per location and refuses use after disposal. TestCore and TestResource are minimal
 * subclasses, so the cache runs without real resource files; TestCore's shim is a new TestResource
 * for its id.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Resources.Core;
using Xunit;

namespace Sytato.DigitalLibrary.Resources.Tests
{
	public sealed class ResourcesCoreTests
	{
		[Fact]
		public void PositionWithoutContextRoundTripsAndAsksToPersistSaveFailure()
		{
			// With a null context only the article and offset are passed, yet a
			// persist-save-failure value of "true" is read back, and no context is.
			string saved = ResourcePositionSerializationUtility.SerializePositionData("A12", 1234, null);
			var data = ResourcePositionSerializationUtility.ReadSerializedPositionData(saved);

			Assert.True(data.ReadArticle(out string article));
			Assert.Equal("A12", article);
			Assert.True(data.ReadOffset(out uint offset));
			Assert.Equal(1234u, offset);
			Assert.True(data.ReadPersistSaveFailure(out string persist));
			Assert.Equal("true", persist);
			Assert.False(data.ReadDurablePositionContext(out _));
			// No resource id or version was written, so the full read fails.
			Assert.False(ResourcePositionSerializationUtility.TryReadSerializedPosition(saved, out _, out _, out _, out _));
		}

		[Fact]
		public void PositionWithContextRoundTripsTheContext()
		{
			// Context text, offset 3 within it and article length 500; each comes back unchanged.
			string saved = ResourcePositionSerializationUtility.SerializePositionData("A1", 7, new DurablePositionContextData("in the beginning", 3, 500));

			Assert.True(ResourcePositionSerializationUtility.ReadSerializedPositionData(saved).ReadDurablePositionContext(out DurablePositionContextData context));
			Assert.Equal("in the beginning", context.Context);
			Assert.Equal(3u, context.OffsetInContext);
			Assert.Equal(500u, context.ArticleLength);
		}

		[Fact]
		public void MetadataIsReadFromTheResourceDocument()
		{
			// The root element is in the resource namespace and metadata is in its own; xml:lang
			// and version sit on the metadata element.
			var doc = System.Xml.Linq.XDocument.Parse(
				"<resource xmlns='http://sytato.net/schemas/resource'><metadata xmlns='http://sytato.net/schemas/metadata' xml:lang='en' version='2014-03-01T00:00:00Z'>" +
				"<titles><title>Test Bible</title></titles><languages><language>en</language><language>grc</language></languages>" +
				"<milestone-indexes><milestone-index data-type='bible' priority='1' supersets='a b' /><milestone-index language='en' priority='2' /></milestone-indexes>" +
				"</metadata></resource>");

			var metadata = StandardResourceMetadataUtility.MetadataFromXml("LLS:TEST", doc);

			Assert.Equal("LLS:TEST", metadata.ResourceId);
			Assert.Equal("2014-03-01T00:00:00Z", metadata.Version);
			Assert.Equal(new[] { "Test Bible" }, metadata.Titles);
			Assert.Equal(new[] { "en", "grc" }, metadata.Languages.Select(x => x.FullName));
			IResourceMilestoneIndexMetadata[] indexes = metadata.MilestoneIndexes.ToArray();
			// The index with data-type bible reads as Reference, with its supersets "a b" split at
			// the space; the one with only a language reads as Headword, with priority 2.
			Assert.Equal(ResourceMilestoneKind.Reference, indexes[0].Kind);
			Assert.Equal(new[] { "a", "b" }, indexes[0].Supersets);
			Assert.Equal(ResourceMilestoneKind.Headword, indexes[1].Kind);
			Assert.Equal(2, indexes[1].Priority);
		}

		[Fact]
		public void CacheSharesOneCorePerLocation()
		{
			int created = 0;
			// Counts the factory calls; the location "missing" gives a null core.
			using (var cache = new ResourceCache((location, id, version) => { created++; return location == "missing" ? null : new TestCore(id); }))
			{
				Resource first = cache.OpenResource("a.lbxlls", "LLS:A", "1");
				Resource second = cache.OpenResource("a.lbxlls", "LLS:A", "1");

				// The second open of the same location returns the first resource, and no new core
				// is made.
				Assert.Same(first, second);
				Assert.Equal(1, created);
				Assert.True(cache.IsResourceCached("LLS:A"));
				Assert.False(cache.IsResourceCached("LLS:B"));
				// A location no core can be made for gives null.
				Assert.Null(cache.OpenResource("missing", "LLS:C", "1"));
				// Keeps first reachable until here, through every assertion above.
				GC.KeepAlive(first);
			}
		}

		[Fact]
		public void CacheOpenedAfterDisposeThrowsAndLeavesItsLockFree()
		{
			var cache = new ResourceCache((location, id, version) => new TestCore(id));
			// The cache is disposed before any open, so OpenResource must throw.
			cache.Dispose();

			Assert.Throws<ObjectDisposedException>(() => cache.OpenResource("a.lbxlls", "LLS:A", "1"));
			// Another thread can still take the cache lock.
			Assert.True(System.Threading.Tasks.Task.Run(() => cache.Dispose()).Wait(5000));
		}

		/// <summary>
		/// CreateShim returns a new TestResource on each call, so getting the same instance from
		/// two opens comes from the cache, not the core.
		/// </summary>
		private sealed class TestCore : ResourceCore
		{
			public TestCore(string id) { m_id = id; }
			protected override Resource CreateShim() { return new TestResource(m_id); }
			private readonly string m_id;
		}

		private sealed class TestResource : Resource
		{
			public TestResource(string id) { m_id = id; }
			public override string ResourceId { get { return m_id; } }
			public override string Version { get { return "1"; } }
			protected override ReadOnlyCollection<ResourceMilestoneIndex> GetMilestoneIndexesCore() { return null; }
			protected override LibraryCatalogSubmitRecordInfo GetLibraryCatalogInfoCore() { return null; }
			private readonly string m_id;
		}
	}
}
