using System;
using System.IO;

namespace Sytato.RichText.Conversions
{
	/// <summary>
	/// Stores the files that an export refers to (pictures and other media) in a folder beside the
	/// exported file.
	/// </summary>
	public class ExternalFileStore
	{
		/// <summary>
		/// Creates a store that writes its files into the specified folder.
		/// </summary>
		public ExternalFileStore(string strDirectory)
		{
			m_strDirectory = strDirectory;
		}

		/// <summary>
		/// Gets or sets the extension (such as ".png") given to the files added next.
		/// </summary>
		public string Extension { get; set; }

		/// <summary>
		/// Writes the data to a new file in the store.
		/// </summary>
		/// <param name="data">The content of the file.</param>
		/// <param name="strRelativePath">The path of the file relative to the store's folder.</param>
		/// <returns>The absolute URI of the file.</returns>
		public string AddFile(byte[] data, out string strRelativePath)
		{
			Directory.CreateDirectory(m_strDirectory);
			strRelativePath = Guid.NewGuid().ToString("N") + (Extension ?? "");
			string strPath = Path.Combine(m_strDirectory, strRelativePath);
			File.WriteAllBytes(strPath, data);
			return new Uri(Path.GetFullPath(strPath)).AbsoluteUri;
		}

		readonly string m_strDirectory;
	}
}
