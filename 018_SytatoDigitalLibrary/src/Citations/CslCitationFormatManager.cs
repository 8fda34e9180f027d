/*
 * Builds, on first request, a read-only map of citation formats from embedded JSON resources under
 * the CitationStyles namespace, keyed by format name. Each resource name is reduced to a style
 * name and, where listed, renamed to a legacy code. That name then picks a localized title, an
 * optional file extension and the full-note flag. The resource text is read as UTF-8 and serves as
 * the content of both the bibliographic and footnote styles of a CslCitationFormat. The map is
 * cached in an instance field, so later calls on the same manager return it without reading the
 * assembly again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Citations
{
    public class CslCitationFormatManager
    {
        /// <summary>
        /// Legacy codes used as format names; GetLocalizedTitle, GetExtension and HasFullNoteStyle
        /// compare against them case-sensitively.
        /// </summary>
        private const string c_apa = "apa";
        private const string c_bibtex = "bibtex";
        private const string c_chabib = "chabib";
        private const string c_christianWriters = "christian-writers-manual-of-style";
        private const string c_din1505 = "DIN1505";
        private const string c_harvard = "Harvard";
        private const string c_mla = "mla";
        private const string c_referBibix = "refer-bibIX";
        private const string c_ris = "ris";
        private const string c_sbl = "sbl";
        private const string c_turabBib = "turab-bib";

        /// <summary>
        /// Style names with no entry in the legacy mapping keep their reduced file name, so
        /// GetLocalizedTitle finds a title for them only when that file name equals one of these
        /// values exactly.
        /// </summary>
        private const string c_aaa = "american-anthropological-association";
        private const string c_apsa = "american-political-science-association";
        private const string c_asa = "american-sociological-association";
        private const string c_mhra = "modern-humanities-research-association";
        private const string c_usl = "unified-style-linguistics";
        private const string c_pbi = "pontifical-biblical-institute";
        private const string c_para = "pontifical-athenaeum-regina-apostolorum";

        // File names that map to a different legacy code
        private static readonly ReadOnlyDictionary<string, string> s_fileNamesToLegacyNames = new Dictionary<string, string>
        {
            { "apa", c_apa },
            { "bibtex", c_bibtex },
            { "chicago-fullnote-bibliography", c_chabib },
            { "din-1505-2", c_din1505 },
            { "harvard1", c_harvard },
            { "modern-language-association", c_mla },
            { "refer-bibix", c_referBibix },
            { "ris", c_ris },
            { "society-of-biblical-literature-fullnote-bibliography", c_sbl },
            { "turabian-fullnote-bibliography", c_turabBib }
        }.AsReadOnly();

        // Tells us which citation styles have a file extension
        private static readonly ReadOnlyDictionary<string, string> s_stylesWithExtension = new Dictionary<string, string>
        {
            { "bibtex", "bib" },
            { "ris", "ris" },
            { "refer-bibIX", "txt" }
        }.AsReadOnly();

        // Lists which citation styles have a full-note version of the style
        private static readonly string[] s_formatsWithFullNoteStyle = new [] { "chabib", "sbl", "turab-bib", "christian-writers-manual-of-style" };

        // All the styles are located under this namespace
        private const string c_assemblyPrefix = "Sytato.DigitalLibrary.CitationStyles.";

        /// <summary>
        /// Null until the first LoadCitationFormats call; afterwards it holds the cached map.
        /// </summary>
        private ReadOnlyDictionary<string, CitationFormat> m_citationFormats;

        /// <summary>
        /// Load resources from assembly. Uses a lazy cache, loading all at once instead of one at a time
        /// </summary>
        public ReadOnlyDictionary<string, CitationFormat> LoadCitationFormats()
        {
            if (m_citationFormats == null)
            {
                // Resources are read from the assembly that defines CitationFormatManager.
                var assembly = typeof(CitationFormatManager).Assembly;
                // Prefix and suffix checks are ordinal, so they are case-sensitive. A resource
                // whose stream comes back null yields null and is dropped by WhereNotNull. Two
                // formats with the same Name make ToDictionary throw.
                var loaded =
                    assembly.GetManifestResourceNames()
                        .Where(strFile => strFile.StartsWith(c_assemblyPrefix, StringComparison.Ordinal) &&
                                          strFile.EndsWith(".json", StringComparison.Ordinal))
                        .Select(strFile => CreateCitationFormat(assembly, strFile))
                        .WhereNotNull()
                        .ToDictionary(format => format.Name, format => format);

                m_citationFormats = DictionaryUtility.AsReadOnly(loaded);
            }
            return m_citationFormats;
        }

        /// <summary>
        /// Extract information from the resource
        /// </summary>
        private static CitationFormat CreateCitationFormat(Assembly assembly, string assemblyFilePath)
        {
            // Account for file names that do not match their internal name
            string name = GetName(assemblyFilePath);

            // Only the current culture gets an entry. Its title is resolved once, at load time, so
            // the cached map keeps that text even if the culture later changes.
            var localizedNames = new Dictionary<Culture, string>
            {
                { Culture.Current, GetLocalizedTitle(name) }
            }.AsReadOnly();

            string cslContent;
            using (Stream s = assembly.GetManifestResourceStream(assemblyFilePath))
            {
                // Returning null here is what lets WhereNotNull in LoadCitationFormats skip this
                // resource.
                if (s == null) return null;
                using (var sr = new StreamReader(s, Encoding.UTF8))
                {
                    cslContent = sr.ReadToEnd();
                }
            }

            // Both styles are given the same CSL text; the resource holds no separate footnote
            // content.
            var citationStyleData = new List<CitationStyleData>
            {
                new CitationStyleData(CitationStyle.Bibliographic, cslContent),
                new CitationStyleData(CitationStyle.Footnote, cslContent)
            }.AsReadOnly();

            // The same localizedNames dictionary is passed for both name arguments.
            return new CslCitationFormat(name, GetExtension(name), localizedNames, localizedNames, citationStyleData, HasFullNoteStyle(name));
        }

        private static string GetExtension(string name)
        {
            string extension;
            // Keys are legacy names, so this relies on GetName's mapping. For example, the file
            // name "refer-bibix" becomes "refer-bibIX", which maps to "txt". Names that are not
            // listed get null.
            return s_stylesWithExtension.TryGetValue(name, out extension) ? extension : null;
        }

        private static string GetName(string fileName)
        {
            // Captures the part between the namespace and ".json". For example,
            // "Sytato.DigitalLibrary.CitationStyles.harvard1.json" becomes "harvard1". The class
            // admits only lowercase letters, digits and hyphens, so a name with other characters
            // does not match, and the whole resource name is returned unchanged.
            var nameMatch = Regex.Replace(fileName, "Sytato.DigitalLibrary.CitationStyles.([a-z0-9-]+).json",
                m => m.Groups[1].Success ? m.Groups[1].Value : null);

            string newName;
            // A listed name is replaced by its legacy code, so "harvard1" becomes "Harvard"; any
            // other name is returned as is.
            return s_fileNamesToLegacyNames.TryGetValue(nameMatch, out newName) ? newName : nameMatch;
        }

        private static string GetLocalizedTitle(string name)
        {
            // Matching is exact and case-sensitive. Any name not listed uses itself as its title.
            switch (name)
            {
                case c_apa:
                    return OurResources.CitationFormatAPA;
                case c_bibtex:
                    return OurResources.CitationFormatBibtex;
                case c_chabib:
                    return OurResources.CitationFormatChabib;
                case c_din1505:
                    return OurResources.CitationFormatDIN1505;
                case c_harvard:
                    return OurResources.CitationFormatHarvard;
                case c_mla:
                    return OurResources.CitationFormatMLA;
                case c_referBibix:
                    return OurResources.CitationFormatReferBibIX;
                case c_ris:
                    return OurResources.CitationFormatRis;
                case c_sbl:
                    return OurResources.CitationFormatSBL;
                case c_turabBib:
                    return OurResources.CitationFormatTurabian;
                case c_aaa:
                    return OurResources.CitationFormatAAA;
                case c_apsa:
                    return OurResources.CitationFormatAPSA;
                case c_asa:
                    return OurResources.CitationFormatASA;
                case c_mhra:
                    return OurResources.CitationFormatMHRA;
                case c_usl:
                    return OurResources.CitationFormatUSL;
                case c_christianWriters:
                    return OurResources.CitationFormatChristianWritersManualOfStyle;
                case c_pbi:
                    return OurResources.CitationFormatPontificalBiblicalInstitute;
                case c_para:
                    return OurResources.CitationFormatPontificalAthenaeumReginaApostolorum;
                default:
                    return name;
            }
        }

        /// <summary>
        /// Look to see if the style has a full note version
        /// </summary>
        private static bool HasFullNoteStyle(string legacyName)
        {
            // LINQ Contains on a string array uses the default ordinal equality, so "sbl" gives
            // true and "SBL" gives false.
            return s_formatsWithFullNoteStyle.Contains(legacyName);
        }
    }
}
