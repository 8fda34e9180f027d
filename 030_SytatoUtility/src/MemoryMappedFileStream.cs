namespace Sytato.Utility
{
	/// <summary>
	/// Memory-mapped file support.
	/// </summary>
	public static class MemoryMappedFileStream
	{
		/// <summary>
		/// True where files can be memory-mapped (System.IO.MemoryMappedFiles works on every
		/// platform this library runs on, Mono included).
		/// </summary>
		public static bool IsSupported
		{
			get { return true; }
		}
	}
}
