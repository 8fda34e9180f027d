/*
 * Event data carrying the id of the resource involved in a web-cache background download, fixed
 * when the event is created.
 */
using System;

namespace Sytato.DigitalLibrary.WebCache
{
    public sealed class WebCacheBackgroundDownloadEventArgs : EventArgs
    {
        private readonly string m_resourceId;

        public WebCacheBackgroundDownloadEventArgs(string resourceId)
        {
            m_resourceId = resourceId;
        }

        public string ResourceId
        {
            get { return m_resourceId; }
        }
    }
}
