/*
 * Reads the metadata of a timeline resource from a file on disk and wraps it in a resource core
 * that can later reopen the full timeline document. Create and GetResourceFiles both go through
 * GetTimelineResourceInfo, which accepts only existing .lbxtml containers, and
 * DoGetTimelineResourceInfo parses the XML for the identifier, version, language, title,
 * description and article count. The parsed values are held in an immutable TimelineResourceInfo
 * together with a delegate that reopens the document on demand. Parsing and container failures
 * surface as ResourceFailureException, while an unrecognized file extension raises
 * ArgumentException.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.Timelines
{
    internal sealed class TimelineResourceCore : ResourceCore
    {
        private static readonly Logger Log = LogManager.GetLogger("Timeline");

        /// <summary>
        /// Immutable snapshot of a timeline's metadata, built once while parsing and shared by
        /// every property of the owning core.
        /// </summary>
        private class TimelineResourceInfo
        {
            private readonly string m_strResourceId;
            private readonly string m_strVersion;
            private readonly LanguageName m_languageMetadata;
            private readonly SortableTitle m_stTitle;
            private readonly ReadOnlyCollection<RichTextElement> m_listDescription;
            /// <summary>
            /// Number of event-group elements under the root; parsing rejects documents where this
            /// would be zero, so it is at least 1.
            /// </summary>
            private readonly int m_nArticles;
            /// <summary>
            /// Reopens the complete document later, because the stream used for parsing is disposed
            /// as soon as the metadata has been read.
            /// </summary>
            private readonly Func<Stream> m_fnOpenDocument;

            public TimelineResourceInfo(
                string strResourceId,
                string strVersion,
                LanguageName languageMetadata,
                SortableTitle stTitle,
                ReadOnlyCollection<RichTextElement> listDescription,
                int nArticles,
                Func<Stream> fnOpenDocument)
            {
                m_strResourceId = strResourceId;
                m_strVersion = strVersion;
                m_languageMetadata = languageMetadata;
                m_stTitle = stTitle;
                m_listDescription = listDescription;
                m_nArticles = nArticles;
                m_fnOpenDocument = fnOpenDocument;
            }

            public string ResourceId
            {
                get { return m_strResourceId; }
            }

            public string Version
            {
                get { return m_strVersion; }
            }

            public LanguageName MetadataLanguage
            {
                get { return m_languageMetadata; }
            }

            public SortableTitle Title
            {
                get { return m_stTitle; }
            }

            public ReadOnlyCollection<RichTextElement> Description
            {
                get { return m_listDescription; }
            }

            public int Articles
            {
                get { return m_nArticles; }
            }

            public Func<Stream> OpenDocument
            {
                get { return m_fnOpenDocument; }
            }
        }

        /// <summary>
        /// Returns null when the file does not exist, is an .xml timeline, or its identifier or
        /// version differs from the requested ones; parsing failures propagate as exceptions.
        /// </summary>
        internal static TimelineResourceCore Create(TimelineResourceDriver driver, LicenseManager licenseManager, string strPath, string strResourceId, string strResourceVersion, IWorkState state)
        {
            TimelineResourceCore core = null;
            TimelineResourceInfo info = GetTimelineResourceInfo(licenseManager, strPath);
            if (info != null)
            {
                // A null identifier or version acts as a wildcard, so passing both as null accepts
                // whatever the file declares.
                if ((strResourceId == null || info.ResourceId == strResourceId) &&
                    (strResourceVersion == null || info.Version == strResourceVersion))
                {
                    core = new TimelineResourceCore(info);
                }
            }
            return core;
        }

        internal string ResourceId
        {
            get { return m_info.ResourceId; }
        }

        internal string Version
        {
            get { return m_info.Version; }
        }

        internal LanguageName MetadataLanguage
        {
            get { return m_info.MetadataLanguage; }
        }

        internal SortableTitle Title
        {
            get { return m_info.Title; }
        }

        internal ReadOnlyCollection<RichTextElement> Description
        {
            get { return m_info.Description; }
        }

        internal int Articles
        {
            get { return m_info.Articles; }
        }

        /// <summary>
        /// Each call invokes the stored delegate, which for .lbxtml files reopens the container and
        /// opens its start path again, giving a separate stream per call.
        /// </summary>
        internal Stream OpenTimeline()
        {
            return m_info.OpenDocument.Invoke();
        }

        /// <summary>
        /// Lists the single file path as the resource's only file, keyed by the parsed identifier
        /// and version.
        /// </summary>
        internal static ResourceFiles? GetResourceFiles(LicenseManager licenseManager, string strPath)
        {
            ResourceFiles? res = null;
            try
            {
                TimelineResourceInfo info = GetTimelineResourceInfo(licenseManager, strPath);
                if (info != null)
                    res = new ResourceFiles(info.ResourceId, info.Version, ListUtility.AsReadOnly<string>(new[] { strPath }));
            }
            catch (ResourceFailureException)
            {
                // Unreadable or malformed resources yield null instead of an exception; an
                // ArgumentException for an unknown extension is not caught here and still
                // propagates.
                res = null;
            }
            return res;
        }

        protected override Resource CreateShim()
        {
            return new TimelineResource(this);
        }

        private TimelineResourceCore(TimelineResourceInfo info)
        {
            m_info = info;
        }

        /// <summary>
        /// A missing file or an .xml file returns null, an .lbxtml file is parsed, and any other
        /// extension throws; extensions are compared case-insensitively, so ".LBXTML" is accepted.
        /// </summary>
        private static TimelineResourceInfo GetTimelineResourceInfo(LicenseManager licenseManager, string strLocation)
        {
            TimelineResourceInfo info = null;
            if (File.Exists(strLocation))
            {
                string ext = Path.GetExtension(strLocation);
                if (String.Equals(ext, ".lbxtml", StringComparison.OrdinalIgnoreCase))
                {
                    using (SytatoFile file = SytatoFile.TryOpen(licenseManager, strLocation))
                    {
                        if (file != null)
                        {
                            try
                            {
                                // Only this first stream is parsed for metadata; the lambda
                                // captures the license manager and path so the document can be
                                // opened again after the container is disposed.
                                using (Stream stream = file.OpenStream(file.GetStartPath()))
                                    info = DoGetTimelineResourceInfo(strLocation, stream, () => LoadTimelineFromSytatoFile(licenseManager, strLocation));
                            }
                            catch (IOException e)
                            {
                                // The identifier is not known yet at this point, so the exception
                                // carries an empty resource identifier and the file location.
                                throw new ResourceFailureException("", strLocation, e);
                            }
                        }
                        else
                        {
                            Log.Warn("Sytato File could not be opened: {0}", strLocation);
                            throw new ResourceFailureException("", strLocation, "Sytato File could not be opened.");
                        }
                    }
                }
                else if (String.Equals(ext, ".xml", StringComparison.OrdinalIgnoreCase))
                {
                    // User-generated event conents are no longer supported.
                    Log.Warn("User-created .xml timelines are not supported in 4.0.");
                }
                else
                {
                    Log.Warn("File extension was neither .xml or .lbxtml: {0}", strLocation);
                    throw new ArgumentException("File extension was neither .xml or .lbxtml: " + strLocation, "strLocation");
                }
            }
            return info;
        }

        /// <summary>
        /// Opens the container again on every call and requires it to open, returning the stream at
        /// its start path.
        /// </summary>
        private static Stream LoadTimelineFromSytatoFile(LicenseManager licenseManager, string strPath)
        {
            using (SytatoFile file = SytatoFile.TryOpen(licenseManager, strPath))
            {
                Verify.IsNotNull(file);
                return file.OpenStream(file.GetStartPath());
            }
        }

        private static Stream LoadTimelineFromXml(string strPath)
        {
            Verify.IsTrue(File.Exists(strPath));
            return File.Open(strPath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        /// <summary>
        /// The resource identifier starts empty so that exceptions thrown before the guid attribute
        /// is read still have an identifier to report.
        /// </summary>
        private static TimelineResourceInfo DoGetTimelineResourceInfo(string strFile, Stream stream, Func<Stream> fnOpenDocument)
        {
            string resourceId = "";
            string version;
            int nEventGroups;
            SortableTitle title = SortableTitle.Empty;
            ReadOnlyCollection<RichTextElement> listDescription = ListUtility.CreateReadOnlyCollection<RichTextElement>();

            LanguageName? languageResource = null;
            LanguageName languageFallback = new LanguageName("en");

            try
            {
                using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { IgnoreWhitespace = true }))
                {
                    XDocument doc = XDocument.Load(reader);

                    XElement eltTimeline = doc.Element(c_strTimelineName);
                    if (eltTimeline == null)
                        throw new ResourceFailureException(resourceId, strFile, String.Format("Resource does not have a {0} root element.", c_strTimelineName));

                    // The root element's xml:lang is the lowest-priority source; a language on the
                    // metadata element replaces it below.
                    languageResource = GetLanguageOrFallback(eltTimeline, null);

                    // Without a guid attribute the file path itself becomes the resource
                    // identifier.
                    resourceId = (string)eltTimeline.Attribute(c_strGuid) ?? strFile;
                    // Without a version attribute the file's last write time is converted to UTC
                    // and formatted with the round-trip pattern "o", so the version changes
                    // whenever the file is rewritten.
                    version = (string)eltTimeline.Attribute(c_strVersion) ?? File.GetLastWriteTime(strFile).ToUniversalTime().ToString("o");

                    // Each event-group element counts as one article, and documents with none are
                    // rejected before any metadata is read.
                    nEventGroups = eltTimeline.Elements(c_strEventGroup).Count();
                    if (nEventGroups < 1) // Do not show any Timelines that do not have one or more Articles..
                        throw new ResourceFailureException(resourceId, strFile, String.Format("Resource does not have any articles ({0} elements).", c_strEventGroup));

                    XElement eltMetadata = eltTimeline.Element(c_strMetadata);
                    if (eltMetadata != null)
                    {
                        // Use language from metadata element.
                        languageResource = GetLanguageOrFallback(eltMetadata, languageResource);

                        XElement eltTitle = eltMetadata.Element(c_strTitle);
                        if (eltTitle != null)
                        {
                            // Use language from title element.
                            if (languageResource == null)
                                languageResource = GetLanguageOrFallback(eltTitle, null);

                            // The title may contain rich markup, so it is converted and flattened
                            // to plain text before a sortable title is built from it.
                            string strTitle = RichTextToPlainText.Convert(TimelineResourceContentUtility.ConvertLdls3XhtmlContent(eltTitle));
                            // For example, with no xml:lang on the root, metadata or title
                            // elements, the title is sorted using the "en" fallback.
                            title = SortTitleUtility.CreateSortableTitle(strTitle, languageResource ?? languageFallback);
                        }

                        XElement eltAbout = eltMetadata.Element(c_strAbout);
                        if (eltAbout != null)
                        {
                            listDescription = TimelineResourceContentUtility.ConvertLdls3XhtmlContent(eltAbout);
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                // Malformed XML is reported as a resource failure, carrying the guid-derived
                // identifier if it had already been read and an empty one otherwise.
                throw new ResourceFailureException(resourceId, strFile, e);
            }
            // The stored metadata language is never null: when no element supplied one, the "en"
            // fallback is recorded.
            return new TimelineResourceInfo(resourceId, version, languageResource ?? languageFallback, title, listDescription, nEventGroups, fnOpenDocument);
        }

        /// <summary>
        /// Gets the value of the xml:lang attribute. If the attribute doesn't exist or is empty, then languageFallback is returned.
        /// </summary>
        /// <param name="elem">The XML element to process.</param>
        /// <param name="languageFallback">The language fallback string.</param>
        /// <returns>Returns the value of the xml:lang attribute.</returns>
        private static LanguageName? GetLanguageOrFallback(XElement elem, LanguageName? languageFallback)
        {
            // An empty or missing xml:lang, or a value that LanguageName.TryCreate does not turn
            // into a language, falls through to the supplied fallback, which may itself be null.
            string strLdlsLang = elem.GetXmlLang();
            LanguageName? languageElement = !strLdlsLang.IsNullOrEmpty() ? LanguageName.TryCreate(strLdlsLang) : null;
            return languageElement.HasValue ? languageElement.Value : languageFallback;
        }

        /// <summary>
        /// Names of the XML elements and attributes that the metadata parser looks for in a
        /// timeline document.
        /// </summary>
        private const string c_strTimelineName = "zenmevio-timeline";
        private const string c_strGuid = "guid";
        private const string c_strVersion = "version";

        private const string c_strEventGroup = "event-group";

        private const string c_strMetadata = "metadata";
        private const string c_strTitle = "title";
        private const string c_strAbout = "about";

        /// <summary>
        /// Assigned once by the private constructor; every internal property of the core reads
        /// through it.
        /// </summary>
        private readonly TimelineResourceInfo m_info;
    }
}
