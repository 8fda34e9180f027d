using System;
using System.Globalization;

namespace Sytato.Globalization
{
	public static class CompareInfoUtility
	{
		/// <summary>
		/// The version of the culture's sort rules; sort keys stored under another version must be
		/// built again. Where the platform doesn't report the version (Mono), it is a hash of the
		/// sort key of a fixed sample, which changes when the sort rules do.
		/// </summary>
		public static int GetCompareStringVersion(CompareInfo compareInfo)
		{
			if (compareInfo == null)
				throw new ArgumentNullException("compareInfo");
			try
			{
				return compareInfo.Version.FullVersion;
			}
			catch (NotImplementedException)
			{
				int nHash = unchecked((int) 2166136261);
				foreach (byte value in compareInfo.GetSortKey(c_sample, CompareOptions.None).KeyData)
					nHash = unchecked((nHash ^ value) * 16777619);
				return nHash;
			}
		}

		const string c_sample = "aA\u00E1\u00C4b\u00DF-\u0131\u0130\u00F1\u00E6\u0153 1\u4E2D\u05D0\u03B1";
	}
}
