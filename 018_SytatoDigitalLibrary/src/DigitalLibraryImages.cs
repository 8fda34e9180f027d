using System.IO;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Images embedded in this assembly (under "Sytato.DigitalLibrary.Images."); a missing image reads as null.
	/// </summary>
	public static class DigitalLibraryImages
	{
		/// <summary>
		/// The cover shown for a resource that has none.
		/// </summary>
		public static byte[] DefaultCover
		{
			get { return ReadImage("DefaultCover.png"); }
		}

		private static byte[] ReadImage(string strName)
		{
			using (Stream stream = typeof(DigitalLibraryImages).Assembly.GetManifestResourceStream("Sytato.DigitalLibrary.Images." + strName))
			{
				if (stream == null)
					return null;
				var memory = new MemoryStream();
				stream.CopyTo(memory);
				return memory.ToArray();
			}
		}
	}
}
