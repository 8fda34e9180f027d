using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Represents a Sytato Digital Library service.
	/// </summary>
	public abstract class ResourceManager : DisposableService
	{
		/// <summary>
		/// Protected so only derived services, which supply the Core members, can be constructed.
		/// </summary>
		protected ResourceManager()
		{
		}

		/// <summary>
		/// Opens the resource with the specified ID. If the ID is null or empty, null is returned.
		/// </summary>
		/// <param name="strResourceId">The ID of the resource to open</param>
		/// <returns>The retrieved resource.</returns>
		public Resource OpenResource(string strResourceId)
		{
			// Checked before the ID test, so a disposed manager throws even when the ID is null or
			// empty.
			VerifyNotDisposed();
			if (StringUtility.IsNullOrEmpty(strResourceId))
				return null;
			// Passes false for bScoped and discards the returned Scope; callers only receive the
			// resource, which may be null if the implementation finds nothing.
			OpenResourceCore(strResourceId, false, out Resource resource);
			return resource;
		}

		/// <summary>
		/// Opens the resource with the specified ID; the returned scope closes it. The resource is null if
		/// the ID is null or empty or nothing is found.
		/// </summary>
		public Scope OpenResource(string strResourceId, out Resource resource)
		{
			VerifyNotDisposed();
			resource = null;
			if (StringUtility.IsNullOrEmpty(strResourceId))
				return Scope.Empty;
			return OpenResourceCore(strResourceId, true, out resource) ?? Scope.Empty;
		}

		/// <summary>
		/// Identifies this resource manager (a different id means revision numbers start over).
		/// </summary>
		public string ResourceManagerId
		{
			get { return GetResourceManagerIdCore(); }
		}

		/// <summary>
		/// Gets the revisions (resources added, changed or removed) after the specified one, oldest first.
		/// </summary>
		public ReadOnlyCollection<ResourceManagerRevision> GetRevisions(long nOldestKnownRevision, int nMaxRevisions)
		{
			VerifyNotDisposed();
			return GetRevisionsCore(nOldestKnownRevision, nMaxRevisions);
		}

		public long GetLatestRevisionNumber()
		{
			VerifyNotDisposed();
			return GetLatestRevisionNumberCore();
		}

		public HashSet<string> GetHiddenResourceIds(IWorkState state)
		{
			VerifyNotDisposed();
			return GetHiddenResourceIdsCore(state);
		}

		public ReadOnlyCollection<HiddenResourceInfo> GetHiddenResources(IWorkState state)
		{
			VerifyNotDisposed();
			return GetHiddenResourcesCore(state);
		}

		public bool IsResourceHidden(string strResourceId)
		{
			VerifyNotDisposed();
			return IsResourceHiddenCore(strResourceId);
		}

		/// <summary>
		/// Gets the folders in which drivers look for resource files.
		/// </summary>
		public ReadOnlyCollection<string> GetDiscoveryPaths()
		{
			VerifyNotDisposed();
			return GetDiscoveryPathsCore();
		}

		/// <summary>
		/// Gets the folder in which the specified driver keeps its cache.
		/// </summary>
		public DirectoryInfo GetCacheFolderForDriver(ResourceDriver driver)
		{
			VerifyNotDisposed();
			Verify.IsNotNull(driver, "driver");
			return GetCacheFolderForDriverCore(driver);
		}

		/// <summary>
		/// Hides or shows a resource and raises <see cref="ResourceHidden"/> when that changes it.
		/// </summary>
		public void UpdateHiddenResource(string strResourceId, string strTitle, bool bIsHidden)
		{
			VerifyNotDisposed();
			if (IsResourceHiddenCore(strResourceId) == bIsHidden)
				return;
			UpdateHiddenResourceCore(strResourceId, strTitle, bIsHidden);
			EventHandlerUtility.Raise(ResourceHidden, this, new ResourceManagerResourceHiddenEventArgs(strResourceId, bIsHidden));
		}

		/// <summary>
		/// Raised when a resource is hidden or shown.
		/// </summary>
		public event EventHandler<ResourceManagerResourceHiddenEventArgs> ResourceHidden;

		/// <summary>
		/// Whether the discovery paths must be scanned (again) before the resources are up to date.
		/// </summary>
		public bool IsDiscoveryRequired()
		{
			VerifyNotDisposed();
			return IsDiscoveryRequiredCore();
		}

		/// <summary>
		/// Starts discovering the resources in the discovery paths; false if discovery did not start (it is running
		/// already). <see cref="IsDiscoveringChanged"/> is raised when it starts and when it ends.
		/// </summary>
		public bool StartResourceDiscovery()
		{
			VerifyNotDisposed();
			return StartResourceDiscoveryCore();
		}

		/// <summary>
		/// Adds folders to scan, besides the discovery paths, at the next discovery.
		/// </summary>
		public void SetExtraDiscoveryPaths(IEnumerable<string> paths)
		{
			VerifyNotDisposed();
			SetExtraDiscoveryPathsCore(paths.ToReadOnlyCollection());
		}

		/// <summary>
		/// Whether discovery is running.
		/// </summary>
		public bool IsDiscovering
		{
			get { return m_bIsDiscovering; }
		}

		/// <summary>
		/// Raised when <see cref="IsDiscovering"/> changes.
		/// </summary>
		public event EventHandler IsDiscoveringChanged;

		/// <summary>
		/// Sets <see cref="IsDiscovering"/> and raises <see cref="IsDiscoveringChanged"/> when that changes it.
		/// </summary>
		protected void SetIsDiscovering(bool bIsDiscovering)
		{
			if (m_bIsDiscovering == bIsDiscovering)
				return;
			m_bIsDiscovering = bIsDiscovering;
			EventHandlerUtility.Raise(IsDiscoveringChanged, this);
		}

		/// <summary>
		/// No discovery by default.
		/// </summary>
		protected virtual bool IsDiscoveryRequiredCore()
		{
			return false;
		}

		protected virtual bool StartResourceDiscoveryCore()
		{
			return false;
		}

		protected virtual void SetExtraDiscoveryPathsCore(ReadOnlyCollection<string> paths)
		{
		}

		private volatile bool m_bIsDiscovering;

		protected abstract ReadOnlyCollection<string> GetDiscoveryPathsCore();

		protected abstract DirectoryInfo GetCacheFolderForDriverCore(ResourceDriver driver);

		protected abstract void UpdateHiddenResourceCore(string strResourceId, string strTitle, bool bIsHidden);

		protected abstract string GetResourceManagerIdCore();

		/// <summary>
		/// Gets the list of revisions.
		/// </summary>
		/// <param name="nOldestKnownRevision">Oldest known revision.</param>
		/// <param name="nMaxRevisions">Maximum number of revisions to retrieve.</param>
		/// <returns>A ReadOnlyCollection of revisions</returns>
		protected abstract ReadOnlyCollection<ResourceManagerRevision>
			GetRevisionsCore(long nOldestKnownRevision, int nMaxRevisions);

		protected abstract long GetLatestRevisionNumberCore();

		/// <summary>
		/// When bScoped is true, implementations may return a Scope tied to the opened resource;
		/// OpenResource never requests one.
		/// </summary>
		protected abstract Scope OpenResourceCore(string strResourceId, bool bScoped, out Resource resource);

		/// <summary>
		/// Gets the set of resource ids that are hidden
		/// </summary>
		/// <returns>The set of resource ids that are hidden</returns>
		protected abstract HashSet<string> GetHiddenResourceIdsCore(IWorkState state);

		/// <summary>
		/// Gets the hidden resources in the system.
		/// </summary>
		/// <returns>The hidden resources</returns>
		protected abstract ReadOnlyCollection<HiddenResourceInfo> GetHiddenResourcesCore(IWorkState state);

		/// <summary>
		/// Given a resource ID this will let you know if that resource
		/// has been hidden or not.
		/// </summary>
		/// <param name="strResourceId">The resource ID to check</param>
		/// <returns>True if the resource is hidden, false otherwise</returns>
		protected abstract bool IsResourceHiddenCore(string strResourceId);
	}
}
