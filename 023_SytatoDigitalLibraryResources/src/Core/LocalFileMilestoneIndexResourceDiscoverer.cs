/*
 * Treats a resource as ready only when its milestone index file is in the cache folder. The
 * constructor lists the "*.mstidx" files there once and keeps their names. IsResourceReady builds
 * the expected name from the resource id and version and looks it up, so index files added after
 * construction are not seen.
 */
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.Core
{
	public sealed class LocalFileMilestoneIndexResourceDiscoverer : LocalFileResourceDiscoverer
	{
		public LocalFileMilestoneIndexResourceDiscoverer(ResourceDriver driver,
															IEnumerable<string> seqDiscoveryPaths,
															IEnumerable<string> seqExtensions,
															string strCacheFolder,
															LicenseManager licenseManager)
			: base(driver, seqDiscoveryPaths, seqExtensions, strCacheFolder, licenseManager)
		{
			// Since we can't examine the innards of the MS resource at this point, we just look for the MSI file.
			var seqFiles = DirectoryUtility.FindFileInfos(new[] { strCacheFolder }, new[] { "*.mstidx" }, WorkState.None);

			// Only bare file names are kept, so the lookup compares names inside the cache folder
			// and not full paths.
			m_setMilestoneIndexes = seqFiles.Select(fi => fi.Name).ToSet();
		}

		protected override bool IsResourceReady(string strResourceId, string strResourceVersion)
		{
			string strFileName = StandardResourceDriverUtility.CreateMilestoneIndexFileName(strResourceId, strResourceVersion);
			// A false result makes the base discoverer skip its stored row and send the file to
			// the driver again.
			return m_setMilestoneIndexes.Contains(strFileName);
		}

		private readonly HashSet<string> m_setMilestoneIndexes;
	}
}
