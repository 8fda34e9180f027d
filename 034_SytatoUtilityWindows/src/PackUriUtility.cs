using System;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Builds pack URIs for WPF resources.
	/// </summary>
	public static class PackUriUtility
	{
		/// <summary>
		/// Creates an absolute "pack://application:,,,/" URI for a path such as "Assembly;component/Folder/File.xaml".
		/// </summary>
		public static Uri CreateForApplication(string strPath)
		{
			return new Uri("pack://application:,,,/" + strPath, UriKind.Absolute);
		}
	}
}
