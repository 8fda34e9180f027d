/*
 * Starts resource discovery on extra folders and blocks the calling thread until the manager
 * reports that discovery has stopped.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;

using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility
{
	public static class ResourceDiscoveryUtility
	{
		public static void DiscoverPathsSynchronously(this ResourceManager manager, params string[] paths)
		{
			if (paths == null)
			{
				throw new ArgumentNullException("paths");
			}
			if (!paths.Any())
			{
				throw new ArgumentException("Must specify at least one discovery path.", "paths");
			}
			string strInvalidPath;
			// Every path must be an existing directory; the first missing one is named in the
			// exception, and discovery does not start.
			if (paths.TryFirst((path) => { return !Directory.Exists(path); }, out strInvalidPath))
			{
				throw new DirectoryNotFoundException(StringUtility.FormatInvariant("Could not find path \"{0}\".", strInvalidPath));
			}

			manager.SetExtraDiscoveryPaths(paths);

			using (var handle = new AutoResetEvent(false))
			{
				EventHandler handler = (sender, args) =>
				{
					if (!((ResourceManager)sender).IsDiscovering)
					{
						handle.Set();
					}
				};
				// The handler is attached before discovery starts, so a quick finish cannot raise
				// the event before anyone listens. If StartResourceDiscovery returns false, the
				// wait is skipped.
				manager.IsDiscoveringChanged += handler;
				if (manager.StartResourceDiscovery())
				{
					handle.WaitOne();
				}
				manager.IsDiscoveringChanged -= handler;
			}
		}
	}
}
