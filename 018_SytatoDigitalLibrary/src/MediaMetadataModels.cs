/*
 * Plain data holders for media metadata: an abstract base carries the thumbnail, titles, tags,
 * references and topics, and a marker adds a point in time.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    [ObjectiveCVisible]
    public abstract class MediaBase
    {
        public string ThumbnailName { get; set; }
        public ReadOnlyCollection<IEnumerable<RichTextElement>> Titles { get; set; }
        public ReadOnlyCollection<string> Tags { get; set; }
        public ReadOnlyCollection<DataTypeReference> References { get; set; }
        public Dictionary<string, IEnumerable<string>> Topics { get; set; }
    }

    public sealed class MediaMarker : MediaBase
    {
        /// <summary>
        /// Marker position as whole seconds.
        /// </summary>
        public int Seconds { get; set; }
    }
}
