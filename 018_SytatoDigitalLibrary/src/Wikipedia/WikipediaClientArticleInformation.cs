/*
 * Holds one cached article: its title, data bytes, two version numbers, URL, cache time, cached
 * images and language. The constructor rejects a null title, data, URL or image sequence and turns
 * the images into a read-only collection; every other value is stored as given. ArticleId is not
 * stored but derived on each read from the title and the language.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Wikipedia
{
    [ObjectiveCVisible]
    public class WikipediaClientArticleInformation
    {
        readonly String m_title;
        readonly Byte[] m_data;
        readonly Int32 m_version;
        readonly Int32 m_converterVersion;
        readonly String m_url;
        readonly DateTime m_cachedDateTime;
        readonly ReadOnlyCollection<WikipediaCachedImageInformation> m_cachedImages;
        readonly LanguageName m_languageName;

        public WikipediaClientArticleInformation(String title,
                                                 Byte[] data,
                                                 Int32 version,
                                                 Int32 converterVersion,
                                                 String url,
                                                 DateTime cachedDateTime,
                                                 IEnumerable<WikipediaCachedImageInformation> cachedImages,
                                                 LanguageName languageName)
        {
            // The checks run in this order, so when several arguments are null the exception names
            // cachedImages first.
            if (cachedImages == null)
                throw new ArgumentNullException(nameof(cachedImages));

            if (data == null)
                throw new ArgumentNullException(nameof(data));

            if (title == null)
                throw new ArgumentNullException(nameof(title));

            if (url == null)
                throw new ArgumentNullException(nameof(url));

            m_title = title;
            // The array is stored by reference and Data returns that same array, so writes to it
            // by the caller or by a reader change this object's contents.
            m_data = data;
            m_version = version;
            m_converterVersion = converterVersion;
            m_url = url;
            // Stored without any conversion of its Kind, so the caller decides whether it is local
            // time or UTC.
            m_cachedDateTime = cachedDateTime;
            m_cachedImages = cachedImages.ToReadOnlyCollection();
            m_languageName = languageName;
        }

        public String Title
        {
            get { return m_title; }
        }

        public Byte[] Data
        {
            get { return m_data; }
        }

        public Int32 Version
        {
            get { return m_version; }
        }

        public Int32 ConverterVersion
        {
            get { return m_converterVersion; }
        }

        public String Url
        {
            get { return m_url; }
        }

        public DateTime Cached
        {
            get { return m_cachedDateTime; }
        }

        public ReadOnlyCollection<WikipediaCachedImageInformation> CachedImages
        {
            get { return m_cachedImages; }
        }

        public LanguageName LanguageName
        {
            get { return m_languageName; }
        }

        public String ArticleId
        {
            // Recomputed through WikipediaUtility on every access rather than cached, so each read
            // repeats the call.
            get { return WikipediaUtility.GetArticleId(m_title, m_languageName); }
        }
    }
}
