/*
 * Event data carrying a read-only list of image infos; the constructor stores the reference it is
 * given, null included, in a public field.
 */
using System;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary
{
    public sealed class LibraryCatalogImageRequestedEventArgs : EventArgs
    {
        public IReadOnlyList<ResourceImageInfo> ImageInfos;

        public LibraryCatalogImageRequestedEventArgs(IReadOnlyList<ResourceImageInfo> imageInfos)
        {
            ImageInfos = imageInfos;
        }
    }
}
