using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	// Opens the resources it is given by their ids; with none, no books are installed and every id opens to nothing.
	// Shared by the guides and utility tests, which compile this file too.
	internal sealed class TestResourceManager : ResourceManager
	{
		/// <summary>
		/// With no arguments, params gives an empty array, so every lookup misses.
		/// </summary>
		public TestResourceManager(params Resource[] resources) => m_resources = resources;

		/// <summary>
		/// The id comparison is an ordinal, case-sensitive ==, and resource is null when nothing
		/// matches. Scope.Empty leaves the caller nothing to release.
		/// </summary>
		protected override Scope OpenResourceCore(string strResourceId, bool bScoped, out Resource resource) { resource = m_resources.FirstOrDefault(x => x.ResourceId == strResourceId); return Scope.Empty; }
		protected override void UpdateHiddenResourceCore(string strResourceId, string strTitle, bool bIsHidden) => throw new NotSupportedException();
		protected override string GetResourceManagerIdCore() => "test";
		protected override ReadOnlyCollection<ResourceManagerRevision> GetRevisionsCore(long nOldestKnownRevision, int nMaxRevisions) => throw new NotSupportedException();
		protected override long GetLatestRevisionNumberCore() => 0;
		protected override HashSet<string> GetHiddenResourceIdsCore(IWorkState state) => new HashSet<string>();
		protected override ReadOnlyCollection<HiddenResourceInfo> GetHiddenResourcesCore(IWorkState state) => new ReadOnlyCollection<HiddenResourceInfo>(new HiddenResourceInfo[0]);
		protected override bool IsResourceHiddenCore(string strResourceId) => false;
		protected override ReadOnlyCollection<string> GetDiscoveryPathsCore() => new ReadOnlyCollection<string>(new string[0]);
		protected override DirectoryInfo GetCacheFolderForDriverCore(ResourceDriver driver) => throw new NotSupportedException();

		readonly Resource[] m_resources;
	}
}
