using System;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// Describes a piece of media to be shown in a guide section
    /// </summary>
    /// <threadsafety instance="true" />
    [Sytato.Utility.ObjectiveCVisible]
    public abstract class MediaItem : Sytato.Utility.Windows.NotifyPropertyChangedImmutableBase
    {
        /// <summary>
        /// Readonly fields back the immutable base; no property raises change notifications after
        /// construction.
        /// </summary>
        private readonly MediaItemType m_type;
        private readonly string m_strTitle;
        private readonly System.Windows.Media.Imaging.BitmapSource m_media;

        ///<summary> The type of media to be shown </summary>
        public MediaItemType Type { get { return m_type; } }

        /// <summary>The title</summary>
        public string Title { get { return m_strTitle; } }

        /// <summary>The media itself</summary>
        public System.Windows.Media.Imaging.BitmapSource Media { get { return m_media; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaItem"/> class
        /// </summary>
        /// <param name="type">The type of media to be shown</param>
        /// <param name="strTitle">The title</param>
        /// <param name="media">The media itself</param>
        protected MediaItem(MediaItemType type, string strTitle, System.Windows.Media.Imaging.BitmapSource media)
        {
            // Title and media are required so every item can always be rendered with alt text; the
            // type parameter is not checked.
            if (strTitle == null) throw new ArgumentNullException("strTitle");
            if (media == null) throw new ArgumentNullException("media");

            // All fields are set once here and never change, which is what lets instances be
            // shared across threads without locking.
            m_type = type;
            m_strTitle = strTitle;
            m_media = media;
        }
    }

    /// <summary>
    /// A biblical people diagram to be shown in a guide section
    /// </summary>
    /// <threadsafety instance="true" />
    [Sytato.Utility.ObjectiveCVisible]
    public sealed class BiblicalPeopleDiagramMedia : MediaItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BiblicalPeopleDiagramMedia"/> class
        /// </summary>
        /// <param name="strTitle">The title</param>
        /// <param name="diagram">The diagram itself</param>
        public BiblicalPeopleDiagramMedia(string strTitle, System.Windows.Media.Imaging.BitmapSource diagram)
            : base(MediaItemType.PeopleDiagram, strTitle, diagram)
        {
        }
    }
}
