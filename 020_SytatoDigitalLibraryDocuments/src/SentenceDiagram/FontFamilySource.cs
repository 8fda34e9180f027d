using System;
using System.Collections.Generic;
using System.Windows.Media;

using Sytato.Utility;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
	/// <summary>
	/// A process-wide cache of FontFamily objects keyed by font name, and guarded by one lock.
	/// </summary>
	internal sealed class FontFamilySource
	{
		/// <summary>
		/// Gets the shared instance.
		/// </summary>
		public static FontFamilySource Instance
		{
			get { return s_instance; }
		}

		/// <summary>
		/// Creates the font family from the embedded font file.
		/// </summary>
		/// <param name="strBaseUri">The base URI the name is relative to.</param>
		/// <param name="strName">The name of the font to look for in the embedded font files.</param>
		public FontFamily CreateFromUriAndName(string strBaseUri, string strName)
		{
			// Embedded and system lookups share one dictionary keyed only by name. Whichever call
			// caches a name first decides the FontFamily later returned for that name by both
			// methods, and the base URI is ignored once a name is cached.
			lock (m_objLock) {
				return m_dictFontFamilies.GetOrAddValue(strName, (string str) => new FontFamily(ApplicationUriUtility.TryParseApplicationUri(strBaseUri), strName));
			}
		}

		/// <summary>
		/// Finds the font family from the system font table, which refers to a font installed in the system.
		/// If the font was not found, the value of new FontFamily() is returned, which is the default font family.
		/// </summary>
		/// <param name="strFontFamily">The name of the font family.</param>
		public FontFamily FindSystemFontOrDefaultByTitle(string strFontFamily)
		{
			lock (m_objLock) {
				// A font that is not found is cached as the default family, so a font installed
				// later is not seen until the process restarts.
				return m_dictFontFamilies.GetOrAddValue(strFontFamily, (string str) => FontFamilyUtility.FindSystemFontByTitle(strFontFamily) ?? new FontFamily());
			}
		}

		/// <summary>
		/// Constructor as private so no instances can be created from the outside.
		/// </summary>
		private FontFamilySource()
		{
			m_dictFontFamilies = new Dictionary<string, FontFamily>();
			m_objLock = new object();
		}

		/// <summary>
		/// Keeps a cache of font family objects for speed.
		/// </summary>
		private readonly Dictionary<string, FontFamily> m_dictFontFamilies;

		/// <summary>
		/// Object for locking to support multithreaded access.
		/// </summary>
		private readonly object m_objLock;

		/// <summary>
		/// The shared singleton instance.
		/// </summary>
		private static readonly FontFamilySource s_instance = new FontFamilySource();
	};
}
