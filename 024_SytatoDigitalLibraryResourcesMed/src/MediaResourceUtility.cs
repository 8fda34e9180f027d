/*
 * Loads images and renders the first page of XPS documents from library resources into thread-safe
 * bitmaps, picking a DPI from a requested render quality and stepping down to lower qualities when
 * memory runs out or rendering fails. Public entry points check their arguments and then branch on
 * the media name's extension: image names go through GetResourceImage, and XPS names are opened as
 * packages and rendered inside the supplied dispatcher. Media size comes from
 * GetMediaMetadataForName, which only a LorvinixResource answers, so the DPI-aware paths need such
 * a resource. TryCreateWithBestQuality runs the shared quality loop, calling a per-quality
 * generator until it gets a usable bitmap. The class also holds the supported extension lists, the
 * tag-name maps and a helper that picks rich text by the current culture.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;
using Sytato.DigitalLibrary;
using Sytato.Globalization;
using Sytato.DigitalLibrary.Lorvinix;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.IfNotNull;

namespace Sytato.DigitalLibrary.Resources.Media
{
    /// <summary>
    /// This class defines global media operations for resources.
    /// </summary>
    public static partial class MediaResourceUtility
    {
        #region Public

        /// <summary>
        /// Entries keep their leading dot and are compared case-insensitively with the result of
        /// Path.GetExtension, so "Map.PNG" matches ".png" while a name with no extension matches
        /// nothing.
        /// </summary>
        public static readonly string[] SupportedAudioExtensions = { ".mp3" };
        public static readonly string[] SupportedImageExtensions = { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff", ".hsg" };
        public static readonly string[] SupportedXpsExtensions = { ".xps" };
        public static readonly string[] SupportedVideoExtensions = { ".avi", ".mpeg", ".wmv", ".mp4" };

        /// <summary>
        /// A subset of MediaTags: each key here maps to the same string it has in that table.
        /// </summary>
        public static ReadOnlyDictionary<MediaTagKind, string> CommonMediaTags = new Dictionary<MediaTagKind, string>
        {
            { MediaTagKind.Art, "art" },
            { MediaTagKind.Infographic, "infographic" },
            { MediaTagKind.LineDrawing, "line-drawing" },
            { MediaTagKind.Photo, "photo" },
            { MediaTagKind.SitePlan, "site-plan" },
        }.AsReadOnly();

        /// <summary>
        /// Tag strings are not always the enum name in lower case: People maps to "person".
        /// </summary>
        public static ReadOnlyDictionary<MediaTagKind, string> MediaTags = new Dictionary<MediaTagKind, string>
        {
            { MediaTagKind.Architecture, "architecture" },
            { MediaTagKind.Art, "art" },
            { MediaTagKind.Artifact, "artifact" },
            { MediaTagKind.Cartoon, "cartoon" },
            { MediaTagKind.Chart, "chart" },
            { MediaTagKind.Diagram, "diagram" },
            { MediaTagKind.Geography, "geography" },
            { MediaTagKind.Infographic, "infographic" },
            { MediaTagKind.LineDrawing, "line-drawing" },
            { MediaTagKind.Map, "map" },
            { MediaTagKind.People, "person" },
            { MediaTagKind.Photo, "photo" },
            { MediaTagKind.SitePlan, "site-plan" },
            { MediaTagKind.SheetMusic, "sheet-music" },
            { MediaTagKind.Symbol, "symbol" },
            { MediaTagKind.Table, "table" },
            { MediaTagKind.Timeline, "timeline" },
        }.AsReadOnly();

        /// <summary>
        /// Null arguments throw, but an empty media name is passed on unchecked. The image and XPS
        /// paths below rely on this method for the Width and Height used to size their output.
        /// </summary>
        public static MediaMetadata GetMediaMetadataForName( this Resource resource, string strMediaName, IWorkState state)
        {
            if (resource == null)
            {
                throw new ArgumentNullException("resource");
            }
            else if (strMediaName == null)
            {
                throw new ArgumentNullException("strMediaName");
            }
            else if (state == null)
            {
                throw new ArgumentNullException("state");
            }

            MediaMetadata metadata = null;

            // Only LorvinixResource supplies media metadata; any other resource gives null.
            var resourceLorvinix = resource as LorvinixResource;
            if (resourceLorvinix != null)
            {
                metadata = resourceLorvinix.GetMediaMetadataForName(strMediaName, state);
            }

            return metadata;
        }

        /// <summary>
        /// Uses the same pattern as GetMediaMetadataForName: null arguments throw, and only a
        /// LorvinixResource yields metadata, so any other resource returns null.
        /// </summary>
        public static MediaMetadata GetMediaMetadataForDisplayArticle(Resource resource, ResourceDisplayArticle article, IWorkState state)
        {
            if (resource == null)
            {
                throw new ArgumentNullException("resource");
            }
            else if (article == null)
            {
                throw new ArgumentNullException("article");
            }
            else if (state == null)
            {
                throw new ArgumentNullException("state");
            }

            var resourceLorvinix = resource as LorvinixResource;
            if (resourceLorvinix != null)
            {
                return resourceLorvinix.GetMediaMetadataForDisplayArticle(article, state);
            }

            return null;
        }

        /// <summary>
        /// Get the name of the first media used in the specified offset and length.
        /// </summary>
        public static string GetFirstMediaName(Resource resource, int nOffset, int nLength, IWorkState state)
        {
            if (resource == null)
            {
                throw new ArgumentNullException("resource");
            }
            else if (state == null)
            {
                throw new ArgumentNullException("state");
            }

            // nOffset and nLength are handed straight to the resource without range checks. The
            // result goes through IfNotNull rather than being used directly.
            var range = resource.CreateTextRangeFromIndexedOffset(nOffset, nLength);
            return range.IfNotNull(x => ResourceRichTextUtility.GetFirstMediaPath(state, x));
        }

        /// <summary>
        /// Load an image based on the specified media name.
        /// </summary>
        public static BitmapSource GetResourceImage(Resource resource, string strMediaName)
        {
            // Delegates with a default-constructed BitmapSizeConstraint, so whatever limits that
            // default carries apply to the load.
            return GetResourceImage(resource, strMediaName, new BitmapSizeConstraint());
        }

        /// <summary>
        /// A null, empty or negative-size argument throws. A name whose extension is not in
        /// SupportedImageExtensions only logs a warning and yields a null bitmap. Any bitmap that
        /// loads is passed through MakeThreadSafe before return.
        /// </summary>
        public static BitmapSource GetResourceImage(Resource resource, string strMediaName, BitmapSizeConstraint constraint)
        {
            if (resource == null)
            {
                throw new ArgumentNullException("resource");
            }
            else if (strMediaName == null)
            {
                throw new ArgumentNullException("strMediaName");
            }
            else if (strMediaName == "")
            {
                throw new ArgumentException("strMediaName");
            }
            else if (constraint.Width < 0)
            {
                throw new ArgumentException("constraint.Width");
            }
            else if (constraint.Height < 0)
            {
                throw new ArgumentException("constraint.Height");
            }

            BitmapSource bitmap = null;

            // Load image
            if (IsSupportedImageExtension(Path.GetExtension(strMediaName)))
            {
                bitmap = ResourceRichTextUtility.LoadImage(resource, strMediaName, constraint);
            }
            else
            {
                Log.Warn("Did not load media item because it did not have a valid extension: {0}", strMediaName);
            }

            // Return a frozen bitmap
            return bitmap.IfNotNull(BitmapSourceUtility.MakeThreadSafe);
        }

        /// <summary>
        /// A non-empty thumbnail name replaces the media name, so the extension of the thumbnail
        /// decides the path. For an image, the constraint is used, clamped by size if one is given.
        /// For any other extension, GetMediaAsBitmap runs with a null quality, which means a single
        /// 96 DPI pass, and neither size nor constraint is applied.
        /// </summary>
        public static BitmapSource GetBestThumbnail(Dispatcher dispatcher, Resource resource, string strThumbnailName, string strMediaName, Size? size, BitmapSizeConstraint constraint, IWorkState state)
        {
            if (resource == null)
            {
                throw new ArgumentNullException("resource");
            }
            else if (strMediaName == null)
            {
                throw new ArgumentNullException("strMediaName");
            }
            else if (strMediaName == "")
            {
                throw new ArgumentException("strMediaName");
            }

            // Determine the preferred media name
            string strMediaNameToBestMatch = String.IsNullOrEmpty(strThumbnailName) ? strMediaName : strThumbnailName;

            if (size.HasValue)
            {
                // The casts truncate, so a 300.7 x 200.2 size and an 800 x 600 constraint give 300
                // x 200. A constraint already smaller than the size is kept.
                constraint.Width = Math.Min(constraint.Width, (int)size.Value.Width);
                constraint.Height = Math.Min(constraint.Height, (int)size.Value.Height);
            }

            // Get resource image
            BitmapSource bitmap = null;
            string extension = Path.GetExtension(strMediaNameToBestMatch);
            if (IsSupportedImageExtension(extension))
            {
                bitmap = GetResourceImage(resource, strMediaNameToBestMatch, constraint);
            }
            else
            {
                // Passing null quality skips the quality loop. An XPS thumbnail here also needs a
                // non-null dispatcher and state, or the result is null.
                bitmap = GetMediaAsBitmap(dispatcher, resource, strMediaNameToBestMatch, null, state);
            }

            return bitmap;
        }

        /// <summary>
        /// Yields a bitmap only for a LorvinixResource with an image or XPS extension. Video and
        /// other names fall through to null. Images use GetImageAtBestDpi. XPS rendering needs both
        /// dispatcher and state and runs through the XPS overload that uses the quality loop.
        /// </summary>
        public static BitmapSource GetMediaAsBitmap(Dispatcher dispatcher, Resource resource, string strMediaName, BitmapRenderQuality? quality, IWorkState state)
        {
            if (resource == null)
            {
                throw new ArgumentNullException("resource");
            }
            else if (strMediaName == null)
            {
                throw new ArgumentNullException("strMediaName");
            }
            else if (strMediaName == "")
            {
                throw new ArgumentException("strMediaName");
            }

            BitmapSource bitmap = null;

            var resourceLorvinix = resource as LorvinixResource;
            if (resourceLorvinix != null)
            {
                var extension = Path.GetExtension(strMediaName);
                if (IsSupportedImageExtension(extension))
                {
                    bitmap = GetImageAtBestDpi(resourceLorvinix, strMediaName, quality, state);
                }
                else if (IsSupportedXpsExtension(extension) && dispatcher != null && state != null)
                {
                    // The lambda assigns the captured bitmap variable, which is read right after
                    // Invoke returns. The result therefore depends on Invoke having run the lambda
                    // before it comes back.
                    dispatcher.Invoke(state, () =>
                    {
                        bitmap = GetXpsAsBitmap(resourceLorvinix, strMediaName, quality, state);
                    });
                }
            }

            return bitmap.IfNotNull(BitmapSourceUtility.MakeThreadSafe);
        }
                
        /// <summary>
        /// Works like GetMediaAsBitmap except for XPS names. These render through
        /// GetXpsAsBestQualityBitmap, which uses CreateFromVisualWithBestQuality and assumes
        /// UltraHighQuality when qualityDesired is null, rather than a single 96 DPI pass.
        /// </summary>
        public static BitmapSource GetMediaAsBitmapAtBestDpi(Dispatcher dispatcher, Resource resource, string strMediaName, BitmapRenderQuality? qualityDesired, IWorkState state)
        {
            if (resource == null)
            {
                throw new ArgumentNullException("resource");
            }
            else if (strMediaName == null)
            {
                throw new ArgumentNullException("strMediaName");
            }
            else if (strMediaName == "")
            {
                throw new ArgumentException("strMediaName");
            }

            BitmapSource bitmap = null;

            var resourceLorvinix = resource as LorvinixResource;
            if (resourceLorvinix != null)
            {
                var extension = Path.GetExtension(strMediaName);
                if (IsSupportedImageExtension(extension))
                {
                    bitmap = GetImageAtBestDpi(resourceLorvinix, strMediaName, qualityDesired, state);
                }
                else if (IsSupportedXpsExtension(extension) && dispatcher != null && state != null)
                {
                    dispatcher.Invoke(state, () =>
                    {
                        bitmap = GetXpsAsBestQualityBitmap(resourceLorvinix, strMediaName, qualityDesired, state);
                    });
                }
            }

            return bitmap.IfNotNull(BitmapSourceUtility.MakeThreadSafe);
        }

        /// <summary>
        /// Get the best title for a media reference
        /// </summary>
        public static ReadOnlyCollection<RichTextElement> GetBestTitle(Resource resource, ResourceMediaReference reference, MediaMetadata metadata)
        {
            // Wraps the resource in a lambda that returns it unchanged, so both overloads share
            // one implementation.
            return GetBestTitle(() => resource, reference, metadata);
        }

        /// <summary>
        /// A null collection throws, and an empty one returns an empty sequence without asking the
        /// culture. Otherwise Culture.Current.FindBestMatch chooses among the entries, using
        /// GetLanguageForText as the language of each one.
        /// </summary>
        public static IEnumerable<RichTextElement> GetBestMatchingForCurrentLanguage(this ReadOnlyCollection<IEnumerable<RichTextElement>> collTextLanguages)
        {
            if (collTextLanguages == null)
            {
                throw new ArgumentNullException("collTextLanguages");
            }
            else
            {
                return collTextLanguages.Count == 0
                    ? Enumerable.Empty<RichTextElement>()
                    : Culture.Current.FindBestMatch(collTextLanguages, seqTextThis => GetLanguageForText(seqTextThis));
            }
        }

        #region extensions

        /// <summary>
        /// Return true if the specified media extension is supported.
        /// </summary>
        public static bool IsSupportedExtension(string strExtension)
        {
            // Covers images, XPS and video only, so ".mp3" gives false here even though
            // IsSupportedAudioExtension accepts it.
            return IsSupportedImageExtension(strExtension) || IsSupportedXpsExtension(strExtension) || IsSupportedVideoExtension(strExtension); 
        }

        /// <summary>
        /// Return true if the specified media extension is supported.
        /// </summary>
        public static bool IsSupportedImageExtension(string strExtension)
        {
            // A null extension matches nothing, because string.Equals with a StringComparison
            // returns false for a null argument.
            return SupportedImageExtensions.Any(str => str.Equals(strExtension, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsSupportedXpsExtension(string strExtension)
        {
            return SupportedXpsExtensions.Any(str => str.Equals(strExtension, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsSupportedVideoExtension(string strExtension)
        {
            return SupportedVideoExtensions.Any(str => str.Equals(strExtension, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsSupportedAudioExtension(string strExtension)
        {
            return SupportedAudioExtensions.Any(str => str.Equals(strExtension, StringComparison.OrdinalIgnoreCase));
        }

        #endregion extensions

        #endregion Public

        #region Private

        static readonly Logger Log = LogManager.GetLogger("MediaResourceUtility");

        /// <summary>
        /// A sequence's language is that of its first run that carries one. A sequence with no such
        /// run counts as LanguageName.Neutral, so it competes as neutral text in the culture match.
        /// </summary>
        private static LanguageName GetLanguageForText(IEnumerable<RichTextElement> seqText)
        {
            var language = RichTextUtility.EnumerateRunsWithLanguage(seqText)
                .Select(x => x.Language)
                .FirstOrDefault(x => x.HasValue);
            return language.HasValue ? language.Value : LanguageName.Neutral;
        }

        /// <summary>
        /// nWidth and nHeight are sizes at 96 DPI, usually the metadata size. With no quality, one
        /// render runs at 96 DPI, so a 400 x 300 page becomes 400 x 300 pixels. With a quality,
        /// each pass of the loop builds a target at that quality's DPI and renders page 0 again,
        /// and an out-of-memory render returns null so the loop steps down. The callers in this
        /// file reach this method inside dispatcher.Invoke.
        /// </summary>
        public static BitmapSource GetXpsAsBitmap(XpsDocument doc, int nWidth, int nHeight, BitmapRenderQuality? quality, IWorkState state)
        {
            BitmapSource bitmap;
            if (!quality.HasValue)
            {
                // If we don't have a desired quality then just take a first pass using 96 DPI and don't bother trying to scavenge a better one
                bitmap = TryRenderXpsBitmap(doc, CreateXpsRenderTargetBitmap(nWidth, nHeight, 96));
            }
            else
            {
                bitmap = TryCreateWithBestQuality((qualityCurrent) =>
                {
                    var renderBitmap = CreateXpsRenderTargetBitmap(nWidth, nHeight, BitmapSourceUtility.GetDpiForQuality(qualityCurrent));
                    return TryRenderXpsBitmap(doc, renderBitmap);
                },
                    quality, state);
            }

            return bitmap.IfNotNull(BitmapSourceUtility.MakeThreadSafe);
        }

        /// <summary>
        /// Returns null unless metadata with a size exists and the work is not canceled once the
        /// package is open. The baggage stream is opened as a Package and registered in
        /// PackageStore so that XpsDocument can resolve it through the URI. Page 0's visual is
        /// rendered at the metadata size, and the package is removed from the store after the
        /// document is disposed.
        /// </summary>
        private static BitmapSource GetXpsAsBestQualityBitmap(LorvinixResource resourceLorvinix, string strMediaName, BitmapRenderQuality? quality, IWorkState state)
        {
            BitmapSource bitmap = null;

            var metadata = GetMediaMetadataForName(resourceLorvinix, strMediaName, state);
            if (metadata != null && metadata.HasSize())
            {
                using (Stream stream = resourceLorvinix.OpenBaggage(strMediaName))
                using (Package package = Package.Open(stream))
                {
                    if (!state.Canceled)
                    {
                        // Generate a URI for the package
                        var strPackageUri = "stream://" + Guid.NewGuid();
                        var packageUri = new Uri(strPackageUri);

                        // Add the package to the document store
                            PackageStore.AddPackage(packageUri, package);

                        using (XpsDocument doc = new XpsDocument(package, CompressionOption.Normal, strPackageUri))
                        {
                            var visual = doc.GetFixedDocumentSequence().DocumentPaginator.GetPage(0).Visual;
                            // A null quality is treated as UltraHighQuality, so this path always
                            // asks CreateFromVisualWithBestQuality for its top quality in that
                            // case.
                            bitmap = BitmapSourceUtility.CreateFromVisualWithBestQuality(visual, metadata.Width, metadata.Height, quality ?? BitmapRenderQuality.UltraHighQuality);
                        }

                        // Remove the package
                        PackageStore.RemovePackage(packageUri);
                    }
                }
            }

            return bitmap.IfNotNull(BitmapSourceUtility.MakeThreadSafe);
        }

        /// <summary>
        /// Uses the same package setup and teardown as GetXpsAsBestQualityBitmap, but hands the
        /// open document to the document-level GetXpsAsBitmap. A null quality therefore means one
        /// 96 DPI pass here instead of the top quality.
        /// </summary>
        private static BitmapSource GetXpsAsBitmap(LorvinixResource resourceLorvinix, string strMediaName, BitmapRenderQuality? quality, IWorkState state)
        {
            Log.Info("GetXpsAsBitmap - {0} at {1} quality.", strMediaName, quality);
            BitmapSource bitmap = null;

            var metadata = GetMediaMetadataForName(resourceLorvinix, strMediaName, state);
            if (metadata != null && metadata.HasSize())
            {
                using (Stream stream = resourceLorvinix.OpenBaggage(strMediaName))
                using (Package package = Package.Open(stream))
                {
                    if (!state.Canceled)
                    {
                        // Generate a URI for the package
                        var strPackageUri = "stream://" + Guid.NewGuid();
                        var packageUri = new Uri(strPackageUri);

                        // Add the package to the document store
                            PackageStore.AddPackage(packageUri, package);

                        using (XpsDocument doc = new XpsDocument(package, CompressionOption.Normal, strPackageUri))
                        {
                            bitmap = GetXpsAsBitmap(doc, metadata.Width, metadata.Height, quality, state);
                        }

                        // Remove the package
                        PackageStore.RemovePackage(packageUri);
                    }
                }
            }

            return bitmap.IfNotNull(BitmapSourceUtility.MakeThreadSafe);
        }

        /// <summary>
        /// Converts the 96 DPI size into pixels at the target DPI, rounding each side. For example,
        /// a width of 400 at 144 DPI gives 400 * 144 / 96 = 600 pixels, and the bitmap records 144
        /// as its DPI.
        /// </summary>
        private static RenderTargetBitmap CreateXpsRenderTargetBitmap(int nWidth, int nHeight, int nDpi)
        {
            return RenderTargetBitmapUtility.Create(
                (int)Math.Round(((nWidth * nDpi) / 96.0)),
                (int)Math.Round(((nHeight * nDpi) / 96.0)),
                (double)nDpi,
                PixelFormats.Default);
        }

        /// <summary>
        /// Returns the same target bitmap it was given once it has been drawn into. If out of
        /// memory, it returns null so the caller can retry at a lower quality.
        /// </summary>
        private static RenderTargetBitmap TryRenderXpsBitmap(XpsDocument doc, RenderTargetBitmap bitmap)
        {
            try
            {
                using (DocumentPage documentPage = doc.GetFixedDocumentSequence().DocumentPaginator.GetPage(0))
                {
                    // Draw the XPS page into a RenderTargetBitmap
                    DrawingVisual dv = new DrawingVisual();
                    using (DrawingContext dc = dv.RenderOpen())
                    {
                        VisualBrush vb = new VisualBrush(documentPage.Visual);
                        dc.DrawRectangle(vb, null, new Rect(new Point(), documentPage.Size));
                    }
                    // The page is drawn at its own size, then scaled so that it fills the target.
                    // bitmap.Width is in device-independent units, PixelWidth * 96 / DpiX. For
                    // example, 800 pixels at 192 DPI gives a width of 400, so an 800-wide page is
                    // scaled by 0.5 and still covers all 800 pixels.
                    dv.Transform = new ScaleTransform(bitmap.Width / documentPage.Size.Width, bitmap.Height / documentPage.Size.Height);
                    bitmap.Render(dv);
                }
            }
            catch (OutOfMemoryException)
            {
                bitmap = null;
            }

            return bitmap;
        }

        /// <summary>
        /// Cancellation checked after the metadata lookup returns null. With no quality, one 96 DPI
        /// load runs, limited by the metadata size when metadata exists. With a quality and a known
        /// size, each pass reloads the image from the resource within that size scaled to the
        /// pass's DPI. With no known size, the image is loaded once at its own size and each pass
        /// rescales that copy.
        /// </summary>
        private static BitmapSource GetImageAtBestDpi(LorvinixResource resource, string strMediaName, BitmapRenderQuality? quality, IWorkState state)
        {
            var metadata = GetMediaMetadataForName(resource, strMediaName, state);
            if (state.Canceled)
            {
                return null;
            }

            bool bHasMetadataSize = metadata != null && metadata.HasSize();

            BitmapSource bitmap;
            if (!quality.HasValue)
            {
                // If we don't have a desired quality then just take a first pass using 96 DPI and don't bother trying to scavenge a better one
                bitmap = TryGetResourceImage(resource, strMediaName, metadata, null);
            }
            else
            {
                BitmapSource bitmapOriginal = null;
                if (!bHasMetadataSize)
                {
                    // If the unconstrained load fails, there is nothing to rescale, so the method
                    // returns null before entering the quality loop.
                    bitmapOriginal = TryGetResourceImage(resource, strMediaName, null, null);
                    if (bitmapOriginal == null)
                    {
                        return null;
                    }
                }

                bitmap = TryCreateWithBestQuality((qualityCurrent) =>
                    {
                        return bHasMetadataSize
                            ? TryGetResourceImage(resource, strMediaName, metadata, qualityCurrent)
                            : TryScaleImageToDpi(bitmapOriginal, qualityCurrent);
                    },
                    quality, state);
            }

            return bitmap.IfNotNull(BitmapSourceUtility.MakeThreadSafe);
        }

        private static BitmapSource TryGetResourceImage(LorvinixResource resource, string strMediaName, MediaMetadata metadata, BitmapRenderQuality? quality)
        {
            // Without a quality the limit stays at the 96 DPI size. Otherwise both sides scale
            // with the quality's DPI, so a 500 x 250 size at 192 DPI allows up to 1000 x 500
            // pixels under NoMoreThan. Any out-of-memory failure while loading yields null.
            int nDpi = !quality.HasValue ? 96 : BitmapSourceUtility.GetDpiForQuality(quality.Value);

            BitmapSource bitmap;
            try
            {
                bitmap = GetResourceImage(
                    resource,
                    strMediaName,
                    metadata != null
                        ? new BitmapSizeConstraint
                        {
                            Kind = BitmapSizeConstraintKind.NoMoreThan,
                            Width = Scale96Dpi(metadata.Width, nDpi),
                            Height = Scale96Dpi(metadata.Height, nDpi)
                        }
                        : new BitmapSizeConstraint()
                    );
            }
            catch (OutOfMemoryException)
            {
                bitmap = null;
            }

            return bitmap;
        }

        /// <summary>
        /// Each axis is scaled by the rounded target pixel count divided by the current count. For
        /// example, 300 pixels at 144 DPI gives 450 / 300 = 1.5, and 301 pixels gives round(451.5)
        /// = 452, a factor of 452 / 301. Out of memory yields null.
        /// </summary>
        private static BitmapSource TryScaleImageToDpi(BitmapSource bitmap, BitmapRenderQuality quality)
        {
            BitmapSource bitmapScaled;
            int nNewDpi = BitmapSourceUtility.GetDpiForQuality(quality);
            try
            {
                bitmapScaled = new TransformedBitmap(
                    bitmap,
                    new ScaleTransform(
                        (double)Scale96Dpi(bitmap.PixelWidth, nNewDpi) / bitmap.PixelWidth,
                        (double)Scale96Dpi(bitmap.PixelHeight, nNewDpi) / bitmap.PixelHeight)).Frozen();
            }
            catch (OutOfMemoryException)
            {
                bitmapScaled = null;
            }

            return bitmapScaled;
        }

        /// <summary>
        /// Math.Round rounds halves to the nearest even number, so 101 at 144 DPI gives 151.5,
        /// which becomes 152, and 100.5 at 96 DPI becomes 100.
        /// </summary>
        private static int Scale96Dpi(double f96DpiValue, int nNewDpi)
        {
            return (int)Math.Round(f96DpiValue * nNewDpi / 96);
        }

        /// <summary>
        /// A null quality returns null without calling the generator. Each pass asks for a bitmap
        /// at the current quality. A null result or an out-of-memory failure in ChangeDpi moves to
        /// GetNextBestQuality. The loop ends on success, on cancellation, or once the next quality
        /// has no value, and in the last two cases the result is null.
        /// </summary>
        private static BitmapSource TryCreateWithBestQuality(Func<BitmapRenderQuality, BitmapSource> fnGenerateBitmapForQuality, BitmapRenderQuality? quality, IWorkState state)
        {
            BitmapSource finalBitmap = null;
            while (quality.HasValue && !state.Canceled)
            {
                BitmapSource freshBitmap = fnGenerateBitmapForQuality(quality.Value);
                // A bitmap generated after cancellation is dropped, and finalBitmap is still null
                // at this point.
                if (state.Canceled)
                {
                    break;
                }

                if (freshBitmap != null)
                {
                    // The DPI check uses exact equality on doubles. A bitmap decoded at 72 DPI
                    // when the quality asks for 192, or one with different horizontal and vertical
                    // DPI, goes to ChangeDpi instead of being accepted as it is.
                    if (freshBitmap.DpiX == BitmapSourceUtility.GetDpiForQuality(quality.Value) &&
                        freshBitmap.DpiX == freshBitmap.DpiY)
                    {
                        // The bitmap is perfect so we're done.
                        finalBitmap = freshBitmap;
                        break;
                    }
                    try
                    {
                        // The bitmap is not perfect but we created one at the highest possible quality.  Fix the DPI value and we're done.
                        finalBitmap = BitmapSourceUtility.ChangeDpi(freshBitmap, quality.Value);
                    }
                    catch (OutOfMemoryException)
                    {
                        // oops!  We couldn't create the bitmap at the proper DPI.  Try a lower quality one.
                        quality = BitmapSourceUtility.GetNextBestQuality(quality.Value);
                        continue;
                    }
                    break;
                }

                quality = BitmapSourceUtility.GetNextBestQuality(quality.Value);
            }

            return finalBitmap;
        }
        
        #endregion Private
    }
}
