/*
 * Exposes a shared set of media references whose lookups and additions each run under a lock
 * object supplied by the creator. Additions go through a delegate the creator also supplies, so
 * the creator decides how references enter the set.
 */
using System;
using System.Collections.Generic;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides
{
	public sealed class LockedUsedMediaSet : IDisposable
	{
		internal LockedUsedMediaSet(object objLock, LockedData<HashSet<MediaReference>> setUsedMedia, Action<LockedData<HashSet<MediaReference>>, IEnumerable<MediaReference>> fnAddUsedMedia)
		{
			m_objLock = objLock;
			m_setUsedMedia = setUsedMedia;
			m_fnAddUsedMedia = fnAddUsedMedia;
		}

		public bool Contains(MediaReference reference)
		{
			lock (m_objLock)
				return m_setUsedMedia.Value.Contains(reference);
		}

		public void AddRange(IEnumerable<MediaReference> seqUsedMedia)
		{
			lock (m_objLock)
				m_fnAddUsedMedia(m_setUsedMedia, seqUsedMedia);
		}

		/// <summary>
		/// Releases the set and drops the add delegate; the lock object is not touched.
		/// </summary>
		public void Dispose()
		{
			DisposableUtility.Dispose(ref m_setUsedMedia);
			m_fnAddUsedMedia = null;
		}

		readonly object m_objLock;
		LockedData<HashSet<MediaReference>> m_setUsedMedia;
		Action<LockedData<HashSet<MediaReference>>, IEnumerable<MediaReference>> m_fnAddUsedMedia;
	}
}
