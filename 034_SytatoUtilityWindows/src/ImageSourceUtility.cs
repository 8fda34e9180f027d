/*
 * Produces WPF image sources from existing images or from URIs. CreateImageFromUri decides by the
 * extension of the URI's path. A .png, .jpg or .jpeg path is loaded as a bitmap. A .xaml path
 * needs a fragment that names a resource, and that resource becomes an ImageSource. Other
 * extensions, and XAML keys with no value, give null.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using JetBrains.Annotations;

namespace Sytato.Utility.Windows
{
    public static class ImageSourceUtility
    {
        public static BitmapSource ConvertToBitmapSource(ImageSource image)
        {
            // An image that is already a BitmapSource is returned as is; any other image is
            // rendered at screen quality.
            return image as BitmapSource ?? BitmapSourceUtility.CreateFromImageSourceWithBestQuality(image, BitmapRenderQuality.Screen);
        }

        [CanBeNull]
        public static ImageSource CreateImageFromUri([NotNull] Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");

            // AbsolutePath excludes the fragment, so a path ending in "Icons.xaml#Save" still
            // passes the .xaml check.
            string path = uri.AbsolutePath;

            if (IsBitmapImagePath(path))
            {
                return BitmapSourceUtility.CreateFromLocalUri(uri);
            }
            else if (IsXamlPath(path))
            {
                string fragment = uri.Fragment;
                if (fragment.Length == 0)
                    throw new ArgumentException(StringUtility.FormatInvariant("XAML URI has no fragment: {0}", uri.AbsoluteUri));

                // If the application already has a merged dictionary with the same Source, it is
                // reused and the XAML is not loaded again. The key drops the leading '#', so
                // "#Save" becomes "Save".
                ResourceDictionary loadedResource = Application.Current.Resources.MergedDictionaries.FirstOrDefault(x => x.Source == uri);
                ResourceDictionary resourceDictionary = loadedResource ?? new ResourceDictionary {Source = uri};
                var resourceKey = uri.Fragment.Substring(1);

                // A missing key gives null and so a null result; a value of an unsupported type
                // throws.
                object obj = resourceDictionary[resourceKey];
                if (obj != null)
                {
                    var imageSource = obj as ImageSource;
                    if (imageSource != null)
                        return imageSource;

                    var drawing = obj as Drawing;
                    if (drawing != null)
                        return new DrawingImage(drawing).Frozen();

                    var drawingBrush = obj as DrawingBrush;
                    if (drawingBrush != null)
                        return new DrawingImage(drawingBrush.Drawing).Frozen();

                    throw new ArgumentException(StringUtility.FormatInvariant("Unsupported object type for XAML URI {0}: {1}", uri, obj.GetType().Name));
                }
            }

            return null;
        }

        private static Stream OpenStreamFromUri(Uri uri)
        {
            // Only pack URIs are read, through the application's resource streams; any other
            // scheme gives null.
            if (uri.Scheme == "pack")
            {
                StreamResourceInfo info = Application.GetResourceStream(uri);
                if (info == null)
                    return null;

                return info.Stream;
            }

            return null;
        }

        private static bool IsXamlPath(string strPath)
        {
            return strPath.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsBitmapImagePath(string strPath)
        {
            // Matching ignores case, so ".PNG" counts as a bitmap.
            return strPath.EndsWith(".png", StringComparison.OrdinalIgnoreCase) || strPath.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) || strPath.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase);
        }
    }
}
