using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;

using System;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.Resources.Media
{
    /// <summary>
    /// Information about a piece of media that is being inserted
    /// into a hyperlink, annotation or some other construct.
    /// </summary>
    public class MediaInfo
    {
        /// <summary>
        /// Creates an instance of this type.
        /// </summary>
        /// <param name="seqTitle">Title of the media being inserted.</param>
        /// <param name="seqDescription">Description of the media being inserted.</param>
        /// <param name="seqCredit">Credit for the media being inserted.</param>
        /// <param name="seqCopyright">Copyright of the media being inserted.</param>
        /// <param name="abyThumbnail">Thumbnail image data for the media being inserted.</param>
        /// <param name="abyImage">Image data for the media being inserted.</param>
        public MediaInfo(
            IEnumerable<RichTextElement> seqTitle,
            IEnumerable<RichTextElement> seqDescription,
            IEnumerable<RichTextElement> seqCredit,
            IEnumerable<RichTextElement> seqCopyright,
            byte[] abyThumbnail,
            byte[] abyImage)
        {
            // Every part is required. Null throws, but empty sequences and empty arrays are
            // accepted.
            if(seqTitle == null)
                throw new ArgumentNullException("seqTitle");
            if(seqDescription == null)
                throw new ArgumentNullException("seqDescription");
            if(seqCredit == null)
                throw new ArgumentNullException("seqCredit");
            if(seqCopyright == null)
                throw new ArgumentNullException("seqCopyright");
            if(abyThumbnail == null)
                throw new ArgumentNullException("abyThumbnail");
            if(abyImage == null)
                throw new ArgumentNullException("abyImage");

            // The sequences and arrays are kept as passed, not copied. Changes the caller makes
            // later show through, and a lazy sequence is evaluated again on each enumeration.
            m_seqTitle = seqTitle;
            m_seqDescription = seqDescription;
            m_seqCredit = seqCredit;
            m_seqCopyright = seqCopyright;
            m_abyThumbnail = abyThumbnail;
            m_abyImage = abyImage;
        }

        /// <summary>
        /// Title of the media being inserted.
        /// </summary>
        public IEnumerable<RichTextElement> Title
        {
            get { return m_seqTitle; }
        }
        /// <summary>
        /// Description of the media being inserted.
        /// </summary>
        public IEnumerable<RichTextElement> Description
        {
            get { return m_seqDescription; }
        }
        /// <summary>
        /// Credit for the media being inserted.
        /// </summary>
        public IEnumerable<RichTextElement> Credit
        {
            get { return m_seqCredit; }
        }
        /// <summary>
        /// Copyright for the media being inserted.
        /// </summary>
        public IEnumerable<RichTextElement> Copyright
        {
            get { return m_seqCopyright; }
        }
        /// <summary>
        /// Thumbnail image for the media being inserted.
        /// </summary>
        public byte[] Thumbnail
        {
            // Returns the stored array itself, so writing to it changes this instance's data.
            get { return m_abyThumbnail; }
        }
        /// <summary>
        /// Image data for the media being inserted.
        /// </summary>
        public byte[] Image
        {
            get { return m_abyImage; }
        }

        #region Private Fields
        private readonly IEnumerable<RichTextElement> m_seqTitle;
        private readonly IEnumerable<RichTextElement> m_seqDescription;
        private readonly IEnumerable<RichTextElement> m_seqCredit;
        private readonly IEnumerable<RichTextElement> m_seqCopyright;
        private readonly byte[] m_abyThumbnail;
        private readonly byte[] m_abyImage; 
        #endregion
    }
}
