using System.Collections.Generic;
using System.IO;

namespace Sytato.Utility
{
	/// <summary>
	/// Helper methods for <see cref="TextReader"/>.
	/// </summary>
	public static class TextReaderUtility
	{
		/// <summary>
		/// Reads the lines of the reader, lazily, without their line breaks.
		/// </summary>
		public static IEnumerable<string> EnumerateLines(this TextReader reader)
		{
			string strLine;
			while ((strLine = reader.ReadLine()) != null)
				yield return strLine;
		}
	}
}
