/*
 * Two immutable holders for web media results, both filled only through their constructors and
 * exposed as read-only properties. LorvinixMediaWebMedia wraps a read-only list of WebMediaItem
 * entries together with a separate total count, and each WebMediaItem holds the description, file,
 * page URI, title and kind of a single entry.
 */
namespace Sytato.DigitalLibrary.LorvinixMedia
{
    using System;
    using System.Collections.ObjectModel;
    using Sytato.Utility;
    using Sytato.Utility.Windows;

    public class LorvinixMediaWebMedia
    {
        private readonly ReadOnlyCollection<WebMediaItem> m_items;
        /// <summary>
        /// Stored exactly as passed, independently of m_items, so Total and Items.Count can differ.
        /// </summary>
        private readonly int m_totalItemCount;

        public LorvinixMediaWebMedia()
        {
            // Starting with an empty collection rather than null means Items can be enumerated
            // straight away after this constructor.
            m_items = ListUtility.CreateReadOnlyCollection<WebMediaItem>();
            m_totalItemCount = 0;
        }

        public LorvinixMediaWebMedia(ReadOnlyCollection<WebMediaItem> items, int totalItemCount)
        {
            m_items = items;
            m_totalItemCount = totalItemCount;
        }

        public int Total { get { return m_totalItemCount; } }

        public ReadOnlyCollection<WebMediaItem> Items { get { return m_items; } }
    }

    /// <summary>
    /// Every field is readonly and assigned once in the constructor, so an instance never changes
    /// after creation.
    /// </summary>
    public class WebMediaItem
    {
        private readonly string m_description;

        private readonly MediaFile m_file;

        private readonly Uri m_pageUri;

        private readonly string m_title;
        private readonly LorvinixWebMediaKind m_mediaKind;

        public WebMediaItem(string description, MediaFile file, Uri pageUri, string title, LorvinixWebMediaKind mediKind)
        {
            m_description = description;
            m_file = file;
            m_pageUri = pageUri;
            m_title = title;
            this.m_mediaKind = mediKind;
        }

        public string Description
        {
            get
            {
                return m_description;
            }
        }

        public MediaFile File
        {
            get
            {
                return m_file;
            }
        }

        public Uri PageUri
        {
            get
            {
                return m_pageUri;
            }
        }

        public string Title
        {
            get
            {
                return m_title;
            }
        }

        public LorvinixWebMediaKind MediaKind
        {
            get
            {
                return m_mediaKind;
            }
        }
    }
}
