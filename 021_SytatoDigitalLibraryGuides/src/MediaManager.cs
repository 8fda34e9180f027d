/*
 * Gives out UsedMediaProvider objects, each registered under a rank in an
 * OrderedAsyncCallbackList, and lets them reach one shared set of MediaReference values. A
 * provider's Lock calls WaitForUsedMedia, which waits on that provider's token and pairs the set
 * with the returned scope. Dispose on the provider unregisters its token.
 */
using System;
using System.Collections.Generic;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Threading;


namespace Sytato.DigitalLibrary.Guides
{
	public sealed class MediaManager
	{
		public MediaManager(AsyncWorkGroup workGroup)
		{
			m_callbackList = new OrderedAsyncCallbackList(workGroup);
			m_setUsedMedia = new HashSet<MediaReference>();
		}

		public UsedMediaProvider GetUsedMediaProvider(GuideSectionMediaRank rank)
		{
			// The rank enum is cast to its integer value, which is the order key passed to
			// Register.
			OrderedAsyncCallbackToken token = this.m_callbackList.Register((Int32)rank);
			return new UsedMediaProvider(this, token);
		}

		/// <summary>
		/// Returns the shared set directly, with no wait on any token and no scope held.
		/// </summary>
		public HashSet<MediaReference> UnsafeGetUsedMediaSet()
		{
			return m_setUsedMedia;
		}

		internal void ReleaseUsedMediaProvider(OrderedAsyncCallbackToken token)
		{
			this.m_callbackList.Unregister(token);
		}

		internal LockedData<HashSet<MediaReference>> WaitForUsedMedia(OrderedAsyncCallbackToken token, out AsyncAction action)
		{
			Scope scope = this.m_callbackList.ScopedWait(token, out action);
			return LockedData.Create(m_setUsedMedia, scope);
		}

		private readonly OrderedAsyncCallbackList m_callbackList;
		private readonly HashSet<MediaReference> m_setUsedMedia;
	}
}
