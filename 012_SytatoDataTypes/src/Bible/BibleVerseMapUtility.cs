using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
	/// <summary>
	/// Every map is loaded in the static constructor, and the dictionary is never written after
	/// that, so lookups only read it.
	/// </summary>
	public static class BibleVerseMapUtility
	{
		// verse maps keyed by name
		private static readonly Dictionary<string, BibleVerseMap> s_dictVerseMaps = new Dictionary<string, BibleVerseMap>();
		
		// always in-memory, by name (like "KJV")
		public static BibleVerseMap GetVerseMap(string strName)
		{
			// Names use the default case-sensitive string comparison, so "kjv" does not find
			// "KJV"; a null name throws from TryGetValue.
			if (!s_dictVerseMaps.TryGetValue(strName, out BibleVerseMap verseMap))
			{
				throw new ArgumentException("The specified verse map was not found: " + strName);
			}

			return verseMap;
		}

		// opens the zip file that contains the verse map data for this DLL, for later lookups
		public static IDisposable OpenVerseMapInfo()
		{
			// GetManifestResourceStream returns null if this name doesn't match the embedded
			// resource.
			var stream = typeof (BibleVerseMap).Assembly.GetManifestResourceStream("Sytato.DataTypes.DataTypeInfo.dat");
			var zip = ZipFile.Read(stream);
			// The stream is kept with the zip because entries are read from it on demand; both
			// stay open until the returned object is disposed.
			return new ZipFileAndStream { ZipFile = zip, Stream = stream };
		}

		// uses the file opened above to retrieve a stream containing the named entry, or null if there is none
		// caller expected to dispose of this stream when done
		public static Stream GetVerseMapInfoStream(IDisposable zip, string strFileName)
		{
			// Only the object returned by OpenVerseMapInfo works here; any other IDisposable
			// throws InvalidCastException.
			var zipFileAndStream = (ZipFileAndStream)zip;
			// Entry names must match exactly, including case.
			var strm = zipFileAndStream.ZipFile.Entries.FirstOrDefault(x => x.FileName == strFileName);
			// This reader pulls from the zip's underlying stream, so it must be disposed before
			// the zip object.
			return (strm != null) ? new BufferedStream(strm.OpenReader()) : null;
		}

		private sealed class ZipFileAndStream : IDisposable
		{
			public ZipFile ZipFile;
			public Stream Stream;

			public void Dispose()
			{
				// The zip is released before the stream it reads from.
				DisposableUtility.Dispose(ref ZipFile);
				DisposableUtility.Dispose(ref Stream);
			}
		}

		/// <summary>
		/// Keys is a live view of the dictionary, not a copy.
		/// </summary>
		internal static IEnumerable<string> GetVerseMapNames() { return s_dictVerseMaps.Keys; }

		static BibleVerseMapUtility()
		{
			// A failure anywhere in this block makes the class throw TypeInitializationException
			// for the rest of the process.
			using (IDisposable zip = OpenVerseMapInfo())
			{
				// Each name needs a matching "<name>.dat" entry in the resource and becomes the
				// key GetVerseMap accepts. The list holds the verse maps the data pack ships.
				RegisterVerseMap(zip, "BHS");
				RegisterVerseMap(zip, "KJV");
				RegisterVerseMap(zip, "LXX");
				RegisterVerseMap(zip, "VUL");
			}
		}

		private static void RegisterVerseMap(IDisposable zipFile, string strName)
		{
			byte[] buffer;
			using (var stream = GetVerseMapInfoStream(zipFile, strName + ".dat"))
			{
				buffer = stream.ReadAllBytes();
			}

			// Indexer assignment lets a repeated name replace the earlier map instead of throwing
			// as Add would.
			s_dictVerseMaps[strName] = new BibleVerseMap(strName, buffer);
		}
	}
}
