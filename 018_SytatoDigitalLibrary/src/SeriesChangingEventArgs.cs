/*
 * Carries the resources affected by a series change to event handlers. The collection passed in is
 * stored and returned as the same reference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	public sealed class SeriesChangingEventArgs : EventArgs
	{
		private readonly ReadOnlyCollection<ResourceInfo> m_resourceInfos;

		public SeriesChangingEventArgs(ReadOnlyCollection<ResourceInfo> resourceInfos)
		{
			m_resourceInfos = resourceInfos;
		}

		/// <summary>
		/// List of items impacted by the series change.
		/// </summary>
		public ReadOnlyCollection<ResourceInfo> ResourceInfos
		{
			get { return m_resourceInfos; }
		}
	}
}
