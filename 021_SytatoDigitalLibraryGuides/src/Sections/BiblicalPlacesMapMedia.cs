/*
 * Represents a places map as a media item holding a title and bitmap, always typed PlacesMap.
 */
using System;
using System.Windows.Media.Imaging;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    public sealed class BiblicalPlacesMapMedia : MediaItem
    {
        /// <summary>
        /// The title and map go unchanged to the base constructor.
        /// </summary>
        public BiblicalPlacesMapMedia(String strTitle, BitmapSource map)
            : base(MediaItemType.PlacesMap, strTitle, map)
        {
        }
    }
}
