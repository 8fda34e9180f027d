/*
 * Holds one token from MediaManager. Lock waits through the manager and returns the shared media
 * set paired with a scope, and Dispose unregisters the token.
 */
using System;
using System.Collections.Generic;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides
{
	public sealed class UsedMediaProvider : IDisposable
	{
		internal UsedMediaProvider(MediaManager mediaManager, OrderedAsyncCallbackToken token)
		{
			this.m_mediaManager = mediaManager;
			this.m_token = token;
		}
		public void Dispose()
		{
			this.m_mediaManager.ReleaseUsedMediaProvider(this.m_token);
		}

		public LockedData<HashSet<Resources.MediaReference>> Lock(out AsyncAction action)
		{
			// The out action is whatever the manager's ScopedWait produces for this provider's
			// token.
			return m_mediaManager.WaitForUsedMedia(m_token, out action);
		}

		private readonly MediaManager m_mediaManager;
		private readonly OrderedAsyncCallbackToken m_token;
	}
}
