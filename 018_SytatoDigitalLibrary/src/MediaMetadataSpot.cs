/*
 * Immutable record of one spot on a media item: its action, its shape and its rich text content.
 * Because its fields are read-only, rescaling in MediaMetadataMapSpots builds new spots with
 * adjusted shapes.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    [ObjectiveCVisible]
    public sealed class MediaMetadataSpot
    {
        private readonly MediaMetadataSpotAction m_action;
        private readonly MediaMetadataSpotShape m_shape;
        private readonly ReadOnlyCollection<RichTextElement> m_richTextContent;

        /// <summary>
        /// No argument is checked for null; each value is stored exactly as passed.
        /// </summary>
        public MediaMetadataSpot(MediaMetadataSpotAction action, MediaMetadataSpotShape shape, ReadOnlyCollection<RichTextElement> richTextContent)
        {
            m_action = action;
            m_shape = shape;
            m_richTextContent = richTextContent;
        }

        public MediaMetadataSpotAction Action { get { return m_action; } }

        public MediaMetadataSpotShape Shape { get { return m_shape; } }

        public ReadOnlyCollection<RichTextElement> RichTextContent { get { return m_richTextContent; } }
    }
}
