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
				// key GetVerseMap accepts.
				RegisterVerseMap(zip, "AFR1933");
				RegisterVerseMap(zip, "AKESONS");
				RegisterVerseMap(zip, "ALFNT");
				RegisterVerseMap(zip, "APOK82");
				RegisterVerseMap(zip, "ARA"); 
				RegisterVerseMap(zip, "ARC");
				RegisterVerseMap(zip, "AT");
				RegisterVerseMap(zip, "AT2");
				RegisterVerseMap(zip, "B2000");
				RegisterVerseMap(zip, "B21");
				RegisterVerseMap(zip, "BBA");
				RegisterVerseMap(zip, "BCP1662");
				RegisterVerseMap(zip, "BCP1928");
				RegisterVerseMap(zip, "BCP1979");
				RegisterVerseMap(zip, "BFC");
				RegisterVerseMap(zip, "BHS");
				RegisterVerseMap(zip, "BHS2");
				RegisterVerseMap(zip, "BJL");
				RegisterVerseMap(zip, "BL2000");
				RegisterVerseMap(zip, "BNP");
				RegisterVerseMap(zip, "BRENTON");
				RegisterVerseMap(zip, "BUBER");
				RegisterVerseMap(zip, "BYZ");
				RegisterVerseMap(zip, "CAP");
				RegisterVerseMap(zip, "CBG");
				RegisterVerseMap(zip, "CBL");
				RegisterVerseMap(zip, "CEB");
				RegisterVerseMap(zip, "CJB");
				RegisterVerseMap(zip, "CODEXS");
				RegisterVerseMap(zip, "DANBIB");
				RegisterVerseMap(zip, "DANCLV");
				RegisterVerseMap(zip, "DARFR");
				RegisterVerseMap(zip, "DR");
				RegisterVerseMap(zip, "DSS"); 
				RegisterVerseMap(zip, "DSSB");
				RegisterVerseMap(zip, "EINHEIT");
				RegisterVerseMap(zip, "ESV");
				RegisterVerseMap(zip, "GNB");
				RegisterVerseMap(zip, "GNBNR");
				RegisterVerseMap(zip, "GNT");
				RegisterVerseMap(zip, "GP");
				RegisterVerseMap(zip, "GUDSORD");
				RegisterVerseMap(zip, "HB");
				RegisterVerseMap(zip, "ISV");
				RegisterVerseMap(zip, "JPS1917");
				RegisterVerseMap(zip, "KJV");
				RegisterVerseMap(zip, "KJV2");
				RegisterVerseMap(zip, "KJV66");
				RegisterVerseMap(zip, "LEB2"); 
				RegisterVerseMap(zip, "LP");
				RegisterVerseMap(zip, "LSG");
				RegisterVerseMap(zip, "LU1545");
				RegisterVerseMap(zip, "LU1912");
				RegisterVerseMap(zip, "LUTBIB1984");
				RegisterVerseMap(zip, "LXX");
				RegisterVerseMap(zip, "LXX2");
				RegisterVerseMap(zip, "LXX2A");
				RegisterVerseMap(zip, "LXXG");
				RegisterVerseMap(zip, "LXXMTPAR");
				RegisterVerseMap(zip, "MENGE");
				RegisterVerseMap(zip, "NA27");
				RegisterVerseMap(zip, "NAB");
				RegisterVerseMap(zip, "NABRE");
				RegisterVerseMap(zip, "NBG");
				RegisterVerseMap(zip, "NBMST");
				RegisterVerseMap(zip, "NBS");
				RegisterVerseMap(zip, "NBV");
				RegisterVerseMap(zip, "NEB");
				RegisterVerseMap(zip, "NJB");
				RegisterVerseMap(zip, "NLV");
				RegisterVerseMap(zip, "NRSV");
				RegisterVerseMap(zip, "NRSVCE");
				RegisterVerseMap(zip, "NTLH");
				RegisterVerseMap(zip, "NVUL");
				RegisterVerseMap(zip, "OSG");
				RegisterVerseMap(zip, "OTP");
				RegisterVerseMap(zip, "PESH");
				RegisterVerseMap(zip, "PESH2");
				RegisterVerseMap(zip, "PIJIN");
				RegisterVerseMap(zip, "RAA1933");
				RegisterVerseMap(zip, "REB");
				RegisterVerseMap(zip, "RMNT");
				RegisterVerseMap(zip, "RST");
				RegisterVerseMap(zip, "RSV");
				RegisterVerseMap(zip, "RSVCE");
				RegisterVerseMap(zip, "RV1909");
				RegisterVerseMap(zip, "RVR60");
				RegisterVerseMap(zip, "RVR95");
				RegisterVerseMap(zip, "SER");
				RegisterVerseMap(zip, "SVV");
				RegisterVerseMap(zip, "TB");
				RegisterVerseMap(zip, "TGV");
				RegisterVerseMap(zip, "TISCH");
				RegisterVerseMap(zip, "TOB-HL");
				RegisterVerseMap(zip, "TOB2010");
				RegisterVerseMap(zip, "TOBIBLE");
				RegisterVerseMap(zip, "TONGAN");
				RegisterVerseMap(zip, "VPEE");
				RegisterVerseMap(zip, "VUL");
				RegisterVerseMap(zip, "VUL2");
				RegisterVerseMap(zip, "WH");
				RegisterVerseMap(zip, "WV95");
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
