namespace Sytato.DigitalLibrary.Guides.Sections
{
    using System.Windows.Media.Imaging;

    /// <summary>
    ///     Makes putting images into the Media Viewer a little less (but not by much) clumsy.
    /// </summary>
    public sealed class ResourceImageMedia : MediaItem
    {
        /// <summary>
        /// This wraps a bitmap as a MediaItem of kind ResourceMedia under the given title.
        /// </summary>
        public ResourceImageMedia(string strTitle, BitmapSource image) : base(MediaItemType.ResourceMedia, strTitle, image)
        {
        }
    }
}
