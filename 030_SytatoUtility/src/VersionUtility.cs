using System;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for <see cref="Version"/>.
	/// </summary>
	public static class VersionUtility
	{
		/// <summary>
		/// Renders the version with the components it has, e.g. "2.5.1" (the same in every culture).
		/// </summary>
		public static string ToInvariantString(Version version)
		{
			if (version == null)
				throw new ArgumentNullException("version");
			return version.ToString();
		}

		/// <summary>
		/// Parses "major.minor[.build[.revision]]"; null or malformed text gives false.
		/// </summary>
		public static bool TryParse(string value, out Version version)
		{
			if (value != null)
				return Version.TryParse(value.Trim(), out version);
			version = null;
			return false;
		}
	}
}
