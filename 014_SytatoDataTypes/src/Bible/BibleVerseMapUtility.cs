/*
 * Builds a process-wide table of verse maps, each loaded from a same-named ".dat" entry in a zip
 * archive embedded as an assembly resource. The static constructor opens the archive once, copies
 * every listed entry into a byte array, wraps it in a BibleVerseMap and then disposes the archive.
 * GetVerseMap and GetVerseMapNames only read that table afterwards. OpenVerseMapInfo and
 * GetVerseMapInfoStream are also public, so other code can open the same archive and read entries
 * from it, provided it passes back the handle OpenVerseMapInfo returned.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Ionic.Zip;
using Sytato.DataTypes.Utility;
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
	public static class BibleVerseMapUtility
	{
		/// <summary>
		/// Any exception thrown here surfaces as a TypeInitializationException, and the class
		/// cannot be used for the rest of the process.
		/// </summary>
		static BibleVerseMapUtility()
		{
			s_dictVerseMaps = new Dictionary<String, BibleVerseMap>();
			// The archive can be disposed at the end because each map keeps its own copy of the
			// bytes, not a live stream.
			using (IDisposable zip = OpenVerseMapInfo())
			{
				// Each name needs a matching "<name>.dat" entry in the archive. A repeated name
				// replaces the earlier map, because registration assigns through the dictionary
				// indexer.
				RegisterVerseMap(zip, "4E2B");
				RegisterVerseMap(zip, "ABUV1913");
				RegisterVerseMap(zip, "AFR1933");
				RegisterVerseMap(zip, "AKESONS");
				RegisterVerseMap(zip, "ALFNT");
				RegisterVerseMap(zip, "ALMEIDA1819");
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
				RegisterVerseMap(zip, "BT4E");
				RegisterVerseMap(zip, "BUBER");
				RegisterVerseMap(zip, "BYZ");
				RegisterVerseMap(zip, "CAMBRIDGE1895");
				RegisterVerseMap(zip, "CAP");
				RegisterVerseMap(zip, "CBG");
				RegisterVerseMap(zip, "CBL");
				RegisterVerseMap(zip, "CCB");
				RegisterVerseMap(zip, "CEB");
				RegisterVerseMap(zip, "CJB");
				RegisterVerseMap(zip, "CNV");
				RegisterVerseMap(zip, "CODEXS");
				RegisterVerseMap(zip, "CRAMPON");
				RegisterVerseMap(zip, "CSB2");
				RegisterVerseMap(zip, "CUV");
				RegisterVerseMap(zip, "CUV2");
				RegisterVerseMap(zip, "DANBIB");
				RegisterVerseMap(zip, "DANCLV");
				RegisterVerseMap(zip, "DARFR");
				RegisterVerseMap(zip, "DHS");
				RegisterVerseMap(zip, "DR");
				RegisterVerseMap(zip, "DSS");
				RegisterVerseMap(zip, "DSSB");
				RegisterVerseMap(zip, "EHSG");
				RegisterVerseMap(zip, "EHV");
				RegisterVerseMap(zip, "EINHEIT");
				RegisterVerseMap(zip, "ELBER1905");
				RegisterVerseMap(zip, "ERK");
				RegisterVerseMap(zip, "ESV");
				RegisterVerseMap(zip, "ESVCE");
				RegisterVerseMap(zip, "FIGUEIREDO1885");
				RegisterVerseMap(zip, "GENEVA");
				RegisterVerseMap(zip, "GNB");
				RegisterVerseMap(zip, "GNBNR");
				RegisterVerseMap(zip, "GNT");
				RegisterVerseMap(zip, "GNTTYN");
				RegisterVerseMap(zip, "GP");
				RegisterVerseMap(zip, "GRAIL");
				RegisterVerseMap(zip, "GUDSORD");
				RegisterVerseMap(zip, "HB");
				RegisterVerseMap(zip, "HFA");
				RegisterVerseMap(zip, "HUERV");
				RegisterVerseMap(zip, "ISV");
				RegisterVerseMap(zip, "JFA");
				RegisterVerseMap(zip, "JPS1917");
				RegisterVerseMap(zip, "KCB");
				RegisterVerseMap(zip, "KJV");
				RegisterVerseMap(zip, "KJV2");
				RegisterVerseMap(zip, "KJV66");
				RegisterVerseMap(zip, "KRV");
				RegisterVerseMap(zip, "KONCTB");
				RegisterVerseMap(zip, "KONKSV");
				RegisterVerseMap(zip, "LBO");
				RegisterVerseMap(zip, "LEB2");
				RegisterVerseMap(zip, "LEESER1891");
				RegisterVerseMap(zip, "LONGMAN1864");
				RegisterVerseMap(zip, "LP");
				RegisterVerseMap(zip, "LSG");
				RegisterVerseMap(zip, "LU1545");
				RegisterVerseMap(zip, "LU1912");
				RegisterVerseMap(zip, "LUTBIB1984");
				RegisterVerseMap(zip, "LUTBIB2017");
				RegisterVerseMap(zip, "LXX");
				RegisterVerseMap(zip, "LXX2");
				RegisterVerseMap(zip, "LXX2A");
				RegisterVerseMap(zip, "LXXDE");
				RegisterVerseMap(zip, "LXXDEA");
				RegisterVerseMap(zip, "LXXDEKOMM");
				RegisterVerseMap(zip, "LXXG");
				RegisterVerseMap(zip, "LXXMTPAR");
				RegisterVerseMap(zip, "LXXSCS");
				RegisterVerseMap(zip, "MARTIN");
				RegisterVerseMap(zip, "MENGE");
				RegisterVerseMap(zip, "NA27");
				RegisterVerseMap(zip, "NAB");
				RegisterVerseMap(zip, "NABRE");
				RegisterVerseMap(zip, "NBG");
				RegisterVerseMap(zip, "NBMST");
				RegisterVerseMap(zip, "NBS");
				RegisterVerseMap(zip, "NBV");
				RegisterVerseMap(zip, "NEB");
				RegisterVerseMap(zip, "NET");
				RegisterVerseMap(zip, "NETS");
				RegisterVerseMap(zip, "NETSA");
				RegisterVerseMap(zip, "NEU");
				RegisterVerseMap(zip, "NEWCOME");
				RegisterVerseMap(zip, "NJB");
				RegisterVerseMap(zip, "NJBCT");
				RegisterVerseMap(zip, "NLV");
				RegisterVerseMap(zip, "NO2011");
				RegisterVerseMap(zip, "NRSV");
				RegisterVerseMap(zip, "NRSVCE");
				RegisterVerseMap(zip, "NTLH");
				RegisterVerseMap(zip, "NVI");
				RegisterVerseMap(zip, "NVUL");
				RegisterVerseMap(zip, "ORTHSB");
				RegisterVerseMap(zip, "OSG");
				RegisterVerseMap(zip, "OTP");
				RegisterVerseMap(zip, "PATR");
				RegisterVerseMap(zip, "PALFREY");
				RegisterVerseMap(zip, "PASSION");
				RegisterVerseMap(zip, "PESH");
				RegisterVerseMap(zip, "PESH2");
				RegisterVerseMap(zip, "PIJIN");
				RegisterVerseMap(zip, "PSALMSOFDAVID");
				RegisterVerseMap(zip, "RAA1933");
				RegisterVerseMap(zip, "REB");
				RegisterVerseMap(zip, "RHG");
				RegisterVerseMap(zip, "RMNT");
				RegisterVerseMap(zip, "RST");
				RegisterVerseMap(zip, "RSV");
				RegisterVerseMap(zip, "RSVCE");
				RegisterVerseMap(zip, "RUERV");
				RegisterVerseMap(zip, "RVG");
				RegisterVerseMap(zip, "RV1909");
				RegisterVerseMap(zip, "RVR60");
				RegisterVerseMap(zip, "RVR95");
				RegisterVerseMap(zip, "SB2014");
				RegisterVerseMap(zip, "SAWYER1861");
				RegisterVerseMap(zip, "SCHLACTER2000");
				RegisterVerseMap(zip, "SEPEDI2000");
				RegisterVerseMap(zip, "SER");
				RegisterVerseMap(zip, "SHEN");
				RegisterVerseMap(zip, "SMITH1876");
				RegisterVerseMap(zip, "SNDBL2012");
				RegisterVerseMap(zip, "SPURRELL1885");
				RegisterVerseMap(zip, "SRERV");
				RegisterVerseMap(zip, "SVV");
				RegisterVerseMap(zip, "TB");
				RegisterVerseMap(zip, "TGV");
				RegisterVerseMap(zip, "TISCH");
				RegisterVerseMap(zip, "TLV");
				RegisterVerseMap(zip, "TOB-HL");
				RegisterVerseMap(zip, "TOB2010");
				RegisterVerseMap(zip, "TOBIBLE");
				RegisterVerseMap(zip, "TONGAN");
				RegisterVerseMap(zip, "TREGELLES");
				RegisterVerseMap(zip, "TSHVND1998");
				RegisterVerseMap(zip, "URERV");
				RegisterVerseMap(zip, "VPEE");
				RegisterVerseMap(zip, "VUL");
				RegisterVerseMap(zip, "VUL2");
				RegisterVerseMap(zip, "WH");
				RegisterVerseMap(zip, "WV95");
				RegisterVerseMap(zip, "ZUNZ");
			}
		}

		/// <summary>
		/// Lookup uses the dictionary's default comparer, so names are matched ordinally and
		/// case-sensitively: "KJV" is found and "kjv" throws. A null name makes TryGetValue throw
		/// ArgumentNullException.
		/// </summary>
		public static BibleVerseMap GetVerseMap(String strName)
		{
			BibleVerseMap map;
			if (!s_dictVerseMaps.TryGetValue(strName, out map))
			{
				throw new ArgumentException("The specified verse map was not found: " + strName);
			}

			return map;
		}

		/// <summary>
		/// The returned IDisposable hides the archive and its resource stream together, so one
		/// Dispose closes both. Keep it open while reading entries through GetVerseMapInfoStream.
		/// </summary>
		public static IDisposable OpenVerseMapInfo()
		{
			Stream stream = DataTypeAssemblies.Info.GetManifestResourceStream("Sytato.DataTypes.DataTypeInfo.dat");
			ZipFile zip = ZipFileUtility.Open(stream);
			return new ZipFileAndStream { ZipFile = zip, Stream = stream };
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Not instantiable from XML")]
		public static Stream GetVerseMapInfoStream(IDisposable zip, String strFileName)
		{
			// The cast only succeeds for the object OpenVerseMapInfo returns; any other
			// IDisposable throws InvalidCastException. The archive indexer yields null for a
			// missing entry, which this method passes on as a null stream.
			ZipEntry entry = ((ZipFileAndStream)zip).ZipFile[strFileName];
			Stream stream = entry == null ? null : entry.OpenReader();
			if (stream != null)
			{
				// The caller owns the buffered stream and must dispose it; disposing it also
				// closes the entry reader it wraps.
				stream = new BufferedStream(stream);
			}

			return stream;
		}

		internal static IEnumerable<String> GetVerseMapNames()
		{
			// This returns the live key collection, not a copy. Enumerating it stays stable
			// because the table is only written during static construction.
			return s_dictVerseMaps.Keys;
		}

		/// <summary>
		/// Pairs the archive with the resource stream it reads from. Dispose closes the archive
		/// first, then the stream underneath it.
		/// </summary>
		private sealed class ZipFileAndStream : IDisposable
		{
			public void Dispose()
			{
				DisposableUtility.Dispose(ref ZipFile);
				DisposableUtility.Dispose(ref Stream);
			}

			public ZipFile ZipFile;
			public Stream Stream;
		}

		/// <summary>
		/// The entry is read fully, and its stream closed, before the map is built, so the map
		/// depends on nothing but its byte array.
		/// </summary>
		private static void RegisterVerseMap(IDisposable zipFile, String strName)
		{
			Byte[] abyData;
			using (Stream stream = GetVerseMapInfoStream(zipFile, strName + ".dat"))
			{
				abyData = stream.ReadAllBytes();
			}

			BibleVerseMapUtility.s_dictVerseMaps[strName] = new BibleVerseMap(strName, abyData);
		}

		/// <summary>
		/// Filled only by the static constructor and only read afterwards.
		/// </summary>
		private static readonly Dictionary<String, BibleVerseMap> s_dictVerseMaps;
	}
}
