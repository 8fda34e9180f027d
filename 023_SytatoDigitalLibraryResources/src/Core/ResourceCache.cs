using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Sytato.Utility;

// These classes exist to manage the operation of resource caches, which are used by registered file and advanced resources. It
// mainly exists because we want the functionality of being able to tell if another user has the resource open by name to save
// memory and to defer creation of the expensive resource object.
//
// The public interface should be ResourceCache, generally.
//
// When opening a resource, the ResourceCache first checks if someone is already asking to open this resource - if so, it waits
// for that creation to finish and returns its result. Otherwise it creates the core.
namespace Sytato.DigitalLibrary.Resources.Core
{
	/// <summary>
	/// Shares one ResourceCore per location between callers and frees cores that nobody is using
	/// any more.
	/// </summary>
	public sealed class ResourceCache : IDisposable
	{
		public ResourceCache(Func<string, string, string, ResourceCore> fnCreateResourceCore)
		{
			if (fnCreateResourceCore == null)
				throw new ArgumentNullException("fnCreateResourceCore");

			m_fnCreateResourceCore = fnCreateResourceCore;
			m_dictCache = new Dictionary<string, ResourceCore>();
			m_dictCreationData = new Dictionary<string, ResourceCreationData>();
			m_objCacheLock = new object();
		}

		public Resource OpenResource(string strLocation, string strResourceId, string strResourceVersion)
		{
			// Explicit Enter/Exit instead of lock because the cache lock is released while the
			// core is created and taken again afterwards.
			Monitor.Enter(m_objCacheLock);
			if (m_dictCache == null)
				Monitor.Exit(m_objCacheLock);
			VerifyNotDisposed();
			// Unused cores are freed on every open, before the lookup, so a freed location gets a
			// fresh core.
			DoFreeExtraResources();

			ResourceCreationData crd = null;
			ResourceCore rc;

			if (!m_dictCache.TryGetValue(strLocation, out rc))
			{
				// Callers racing for the same location get the same creation record, so the core
				// is built only once.
				crd = m_dictCreationData.GetOrAddValue(strLocation);

				// Lock Order is cache lock, creation data lock, release the cache lock
				Monitor.Exit(m_objCacheLock);

				bool bCreated = false;
				// Creation happens without the cache lock held, so slow opens of other locations
				// are not blocked.
				lock (crd.Lock)
				{
					// Create a new one or return the one that exists.
					if (!crd.Created)
					{
						// A null core is still marked created; waiting callers then get null
						// instead of trying again.
						rc = m_fnCreateResourceCore(strLocation, strResourceId, strResourceVersion);
						crd.Created = true;
						bCreated = true;
						if (rc != null)
							crd.Resource = rc.Shim;
					}
				}

				Monitor.Enter(m_objCacheLock);

				if (m_dictCache == null)
				{
					Monitor.Exit(m_objCacheLock);
					if (bCreated && rc != null)
						rc.Dispose();
					VerifyNotDisposed();
				}

				if (bCreated)
				{
					// Only the caller that built the core publishes it and removes the creation
					// record; later callers create a new record.
					if (rc != null)
						m_dictCache.Add(strLocation, rc);

					// Remove the creation data because it's no longer needed.
					m_dictCreationData.Remove(strLocation);
				}
			}

			// Waiters read the result from the shared record, because they never set rc
			// themselves.
			Resource rsReturnVal = ((crd != null) ? crd.Resource : ((rc != null) ? rc.Shim : null));
			Monitor.Exit(m_objCacheLock);
			return rsReturnVal;
		}

		public bool IsResourceCached(string resourceId)
		{
			lock (m_objCacheLock)
			{
				return m_dictCache.Values.Any(r => r.IsShimAlive && r.Shim.ResourceId == resourceId);
			}
		}

		public void FreeExtraResources()
		{
			lock (m_objCacheLock)
			{
				VerifyNotDisposed();
				DoFreeExtraResources();
			}
		}

		public void Dispose()
		{
			lock (m_objCacheLock)
			{
				if (m_dictCache != null)
				{
					var colResources = new List<ResourceCore>(m_dictCache.Values);
					// Nulling the map marks the cache disposed; later calls fail in
					// VerifyNotDisposed.
					m_dictCache = null;
					foreach (var resourceCore in colResources)
						resourceCore.Dispose();
				}
			}
		}

		private void VerifyNotDisposed()
		{
			if (m_dictCache == null)
				throw new ObjectDisposedException(GetType().Name);
		}

		private void DoFreeExtraResources()
		{
			// Copied first because entries are removed from the map while it is walked.
			var colResources = new List<KeyValuePair<string, ResourceCore>>(m_dictCache);

			foreach (var r in colResources)
			{
				if (r.Value.TryDispose())
					m_dictCache.Remove(r.Key);
			}
		}

		private Dictionary<string, ResourceCore> m_dictCache;
		private Dictionary<string, ResourceCreationData> m_dictCreationData;
		private readonly Func<string, string, string, ResourceCore> m_fnCreateResourceCore;
		private readonly object m_objCacheLock;

		private class ResourceCreationData
		{
			public ResourceCreationData()
			{
				m_lock = new object();
			}

			public object Lock
			{
				get { return m_lock; }
			}

			public bool Created { get; set; }
			public Resource Resource { get; set; }

			private readonly object m_lock;
		}
	}
}
