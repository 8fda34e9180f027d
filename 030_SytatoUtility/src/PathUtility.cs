using System.IO;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for file paths.
	/// </summary>
	public static class PathUtility
	{
		/// <summary>
		/// Joins the path parts (as <see cref="Path.Combine(string[])"/>).
		/// </summary>
		public static string Combine(params string[] paths)
		{
			return Path.Combine(paths);
		}
	}
}
