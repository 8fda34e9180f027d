using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Logging;
using Sytato.Utility.Security;
using File = System.IO.File;
using LanguageName = Sytato.Utility.LanguageName;

namespace Sytato.DigitalLibrary.Citations
{
	/// <summary>
	/// This engine is relatively expensive to create, so we watch it closely and make sure there is a small pool of engines constantly available
	/// </summary>
	class ScriptEnginePoolFactory : IPoolableObjectFactory<ScriptEngine>
    {
		#region Constants (6)

		static readonly Logger Log = LogManager.GetLogger("ScriptEnginePoolFactory");

		/// <summary>
		/// The namespace and directory where all of the javascript for the cite processor is stored (namespaces are case-sensitive).
		/// "The cite processor" is really a composition of several javascript files, each of which are concurrently loaded into one
		/// javascript context, and therefore need to be loaded together.
		/// </summary>
		private const string c_javascriptFileNamespacePrefix = "Sytato.DigitalLibrary.Citations.javascript.";

		private const string c_localeFileNamespacePrefix = "Sytato.DigitalLibrary.Citations.Locales.";
		private const string c_localeFilePrefix = "locales-";
		private const string c_localeFileExtension = ".json";

		#endregion

		#region Fields (3)

	    private Dictionary<string, string> m_contextFiles;

	    private readonly Assembly m_assembly;
		private readonly string m_localeName;

		#endregion

		#region Constructors (1)

		public ScriptEnginePoolFactory(Globalization.Culture culture)
		{
			m_assembly = typeof(CslCitationFormatManager).Assembly;
			m_localeName = GetBestLocaleName(culture);
		}

		#endregion

		#region Methods (6)

		// Public Methods (5) 

		public ScriptEngine MakeObject(ObjectPool<ScriptEngine> pool)
		{
			// Creating an engine loads the locale and every script file, which is why it is timed
			// and pooled.
			var engines = new ScriptEngine();
			using (Log.TimedInfo("Initializing new citation engine."))
			{
				LoadFilesIntoEngine(engines);
			}

			return engines;
		}

		public void ActivateObject(ScriptEngine obj)
		{
			
		}

	    public void DeactivateObject(ScriptEngine obj)
		{
			
		}

		/// <summary>
		/// Engines are never rejected, so a pooled engine is reused whatever state earlier scripts
		/// left in it.
		/// </summary>
		public bool ValidateObject(ScriptEngine obj)
		{
			return true;
		}

		public void DestroyObject(ScriptEngine obj)
		{
			obj.Dispose();
		}

		// Private Methods (1) 

		private void LoadFilesIntoEngine(ScriptEngine engine)
		{
			string strError;

            // The locale must be loaded before the script files, and the engine carries its locale
            // name so scripts can pass it to createCslEngine.
            engine.LocaleName = m_localeName;
            var locale = LoadLocaleJavaScript();
            engine.Execute(locale, "loadlocale.js", out strError);
            
            // Script sources are read from the assembly once and cached for later engines; keys
            // are resource names with the namespace prefix removed, such as "citeproc.js".
            if (m_contextFiles == null)
                m_contextFiles = m_assembly.GetManifestResourceNames()
                                        .Where(strFile => strFile.StartsWith(c_javascriptFileNamespacePrefix, StringComparison.Ordinal) && strFile.EndsWith(".js", StringComparison.Ordinal))
                                        .Select(strFile =>
                                            new KeyValuePair<string, string>( 
                                            strFile.Substring(c_javascriptFileNamespacePrefix.Length, strFile.Length - c_javascriptFileNamespacePrefix.Length),
                                                m_assembly.GetManifestResourceStream(strFile).DisposeAfter(stream => new StreamReader(stream).DisposeAfter(reader => reader.ReadToEnd()))
                                            ))
                                        .ToDictionary();

            // The order that these loaded in needs to be logically consistent, so don't change the sequence.
            foreach (var otherJsFile in new string[] { "xmljson.js", "citeproc.js", "loadsys.js", "outputFormats.js", "renderCitations.js" })
                engine.Execute(m_contextFiles[otherJsFile], otherJsFile, out strError);

		}

		// Private Methods (1) 
		private string LoadLocaleJavaScript()
		{
			// For locale "en-US" the resource name is the locale namespace + "locales-en-US.json".
			var localeFile = StringUtility.FormatInvariant("{0}{1}{2}{3}", c_localeFileNamespacePrefix, c_localeFilePrefix, m_localeName, c_localeFileExtension);
			var localeContent = m_assembly.GetManifestResourceStream(localeFile).DisposeAfter(stream => new StreamReader(stream).DisposeAfter(reader => reader.ReadToEnd()));

			return StringUtility.FormatInvariant("locale = {0};", localeContent);
		}

		private string GetBestLocaleName(Globalization.Culture culture)
		{
			var localRegex = new Regex(StringUtility.FormatInvariant("{0}{1}{2}{3}", c_localeFileNamespacePrefix, c_localeFilePrefix, "([a-z]{2}(:?-[A-Z]{2})?)", c_localeFileExtension));
			var people = m_assembly.GetManifestResourceNames().Where(strFile => strFile.StartsWith(c_localeFileNamespacePrefix, StringComparison.Ordinal) && strFile.EndsWith(c_localeFileExtension, StringComparison.Ordinal))
					  .Select(fileName => localRegex.Replace(fileName, m => m.Groups[1].Success ? m.Groups[1].Value : "en-US"))
					  .ToList();

			// The culture chooses the closest available locale, and its full name picks the locale
			// file.
			return culture.FindBestMatch(people.Select(locale => new LanguageName(locale))).FullName;
		}

		#endregion
    }
}
