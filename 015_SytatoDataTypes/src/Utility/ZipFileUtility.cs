/*
 * Opens a zip archive from a stream with DotNetZip, using one shared ReadOptions that reads entry
 * names as UTF-8.
 */
namespace Sytato.DataTypes.Utility
{
	using global::System.Text;
	using global::System.Runtime.CompilerServices;
	using global::Ionic.Zip;
	using global::System.IO;
	internal static class ZipFileUtility
	{
		static readonly ReadOptions s_readOptions = new ReadOptions
		{
			Encoding = Encoding.UTF8,
		};

		public static ZipFile Open(Stream stream)
		{
			return ZipFile.Read(stream, s_readOptions);
		}

	}
}
