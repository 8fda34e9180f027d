/*
 * A read-only record of an image's URL and the path where it was cached.
 */
using System;

namespace Sytato.DigitalLibrary.Wikipedia
{
    public class WikipediaCachedImageInformation
    {
        readonly String m_url;
        readonly String m_path;

        public WikipediaCachedImageInformation(String url, String path)
        {
            // Null is rejected for both values, but empty strings are accepted.
            if (url == null)
                throw new ArgumentNullException(nameof(url));

            if (path == null)
                throw new ArgumentNullException(nameof(path));

            m_url = url;
            m_path = path;
        }

        public String Url
        {
            get { return m_url; }
        }

        public String Path
        {
            get { return m_path; }
        }
    }
}
