namespace Sytato.DigitalLibrary.LorvinixMedia
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Windows.Media.Imaging;
    using Sytato.Utility;

    using Sytato.Utility.Logging;
    using Sytato.Utility.Net;
    using Sytato.Utility.Threading;
    using Sytato.Utility.Windows;
    using OurResources = Sytato.DigitalLibrary.OurResources;

    /// <summary>
    /// Builds media items from service descriptors. Every builder prefers PreviewFormats over
    /// Formats, and uses Formats only when PreviewFormats is null or empty.
    /// </summary>
    public static class LorvinixMediaServiceUtility
    {
        /// <summary>
        /// Used as the thumbnail width floor when the caller passes no width.
        /// </summary>
        private const int c_desiredMinThumbnailWidth = 200;
        private static readonly Logger Log = LogManager.GetLogger("LorvinixMediaServiceUtility");

        /// <summary>
        /// Given media descriptor object, creates Preview level lorvinixServiceMediaItem for it, that contains urls of images
        /// and other informations like description, authors etc.
        /// </summary>
        public static LorvinixMediaItem CreatePreviewMediaItem(MediaItemInfo mediaInfo)
        {
            // Full size, so the item also carries the first file of the largest format. Returns
            // null when the descriptor is skipped, for example when it has no formats.
            return CreateMediaItems(new[] { mediaInfo }.AsReadOnly()).FirstOrDefault();
        }

        /// <summary>
        /// Given media descriptor object, creates lorvinixServiceMediaItem for it, that contains urls of images
        /// and other informations like description, authors etc.
        /// </summary>
        public static LorvinixMediaItem CreateThumbnailMediaItem(MediaItemInfo mediaInfo, int? thumbnailWidth)
        {
            // Thumbnail size leaves the full file null. Returns null when the descriptor is
            // skipped.
            return CreateMediaItems(new[] { mediaInfo }.AsReadOnly(), LorvinixMediaImageSize.Thumbnail, thumbnailWidth).FirstOrDefault();
        }

        /// <summary>
        /// Creates a LorvinixMediaItem for each media descriptor, with a thumbnail file and the file of the largest format.
        /// Descriptors without formats, or whose thumbnail format has no files, are skipped.
        /// The thumbnail format is the narrowest one at least 200 pixels wide, or the widest one if none is.
        /// </summary>
        public static ReadOnlyCollection<LorvinixMediaItem> CreatePreviewMediaItems(ReadOnlyCollection<MediaItemInfo> mediaInfos)
        {
            return CreateMediaItems(mediaInfos);
        }

        /// <summary>
        /// Same as CreatePreviewMediaItems, but each item's full file is null, and a null
        /// thumbnailWidth falls back to 200.
        /// </summary>
        public static ReadOnlyCollection<LorvinixMediaItem> CreateThumbnailMediaItems(ReadOnlyCollection<MediaItemInfo> mediaInfos, int? thumbnailWidth)
        {
            return CreateMediaItems(mediaInfos, LorvinixMediaImageSize.Thumbnail, thumbnailWidth);
        }

        /// <summary>
        /// Picks the format with the largest area, Width * Height. Throws on an empty collection,
        /// so callers check for empty first. Among equal areas, the first in input order wins,
        /// because OrderByDescending is a stable sort.
        /// </summary>
        public static MediaFormat SelectFullMediaFormat(ReadOnlyCollection<MediaFormat> formats)
        {
            return formats.OrderByDescending(x => x.Width * x.Height).First();
        }

        //iterates through formats, finds the format with smallest width that is still at least desiredMinThumbnailWidth
        //if not found, return the widest format
        public static MediaFormat SelectThumbnailMediaFormat(ReadOnlyCollection<MediaFormat> formats, int? desiredMinThumbnailWidth)
        {
            // The ?? operator only replaces null, so an explicit 0 makes every format qualify and
            // picks the narrowest one.
            int desiredThumbnailWidth = desiredMinThumbnailWidth ?? c_desiredMinThumbnailWidth;

            // Example: widths 120, 240 and 800 with a floor of 200 give 240. A floor of 1000
            // matches none, so the fallback below picks 800.
            var format = formats.Where(x => x.Width >= desiredThumbnailWidth).OrderBy(x => x.Width).FirstOrDefault();
            if (format == null)
            {
                // First() throws if formats is empty, so callers must pass a non-empty collection.
                format = formats.OrderByDescending(x => x.Width).First();
            }

            return format;
        }

        /// <summary>
        /// The state argument is not used here. The image is built from a copy of the response
        /// stream, so the result does not depend on the stream staying open.
        /// </summary>
        public static BitmapSource LoadThumbnailFromExternalUri(IHttpWebRequestFactory webRequestFactory, Uri imageUri, IWorkState state)
        {
            var request = webRequestFactory.CreateHttpWebRequest(imageUri);
            return request.ReadResponseStream(stream => BitmapSourceUtility.CreateFromCopyOfStream(stream));
        }

        /// <summary>
        /// Builds one item per page, pairing the thumbnail file and the full file at the same
        /// index. Returns null rather than an empty list when formats or files are missing.
        /// </summary>
        public static ReadOnlyCollection<LorvinixMediaItem> CreateMediaItemsForPagedMediaItem(MediaItemInfo info)
        {
            var output = new List<LorvinixMediaItem>();
            var formats = info.PreviewFormats.NullIfEmpty() ?? info.Formats;
            if (formats.IsNullOrEmpty())
            {
                return null;
            }

            var thumbnailFormat = SelectThumbnailMediaFormat(formats, null);
            if (thumbnailFormat.Files.IsNullOrEmpty())
            {
                return null;
            }

            var fullFormat = SelectFullMediaFormat(formats);
            if (fullFormat.Files.IsNullOrEmpty())
            {
                return null;
            }

            // If the total number of images differs between our "preview for thumbnails" and "preview for doubling clicking the thumbnail"
            // images, then something horrible has happened, so just return null.
            if (thumbnailFormat.Files.Count != fullFormat.Files.Count)
            {
                return null;
            }

            // Every item shares the descriptor's metadata and differs only in its page files.
            for (int i = 0; i < thumbnailFormat.Files.Count; i++)
            {
                output.Add(new LorvinixMediaItem(
                                        info.Id,
                                        info.SetId,
                                        info.Title,
                                        ConvertStringToAspectRatio(info.Layout),
                                        info.Copyright,
                                        info.Description,
                                        info.SupportsSharing,
                                        info.Authors,
                                        info.Fields,
                                        thumbnailFormat.Files[i],
                                        fullFormat.Files[i],
                                        info.OrginalMediaFormat,
                                        info.OriginalMediaFile,
                                        info.PageCount));
            }

            return output.ToReadOnlyCollection();
        }

        /// <summary>
        /// Descriptors that cannot produce a thumbnail become null inside the Select and are
        /// dropped by WhereNotNull, so the output can be shorter than the input. A null input gives
        /// an empty collection.
        /// </summary>
        private static ReadOnlyCollection<LorvinixMediaItem> CreateMediaItems(
            ReadOnlyCollection<MediaItemInfo> mediaInfos, LorvinixMediaImageSize size = LorvinixMediaImageSize.Full, int? thumbnailWidth = null)
        {
            return mediaInfos.EmptyIfNull().Select(info =>
                                                       {
                                                           var formats = info.PreviewFormats.NullIfEmpty() ?? info.Formats;
                                                           if (formats.IsNullOrEmpty())
                                                           {
                                                               return null;
                                                           }

                                                           var thumbnailFormat = SelectThumbnailMediaFormat(formats, thumbnailWidth);
                                                           if (thumbnailFormat.Files.IsNullOrEmpty())
                                                           {
                                                               return null;
                                                           }

                                                           return new LorvinixMediaItem(
                                                               info.Id,
                                                               info.SetId,
                                                               info.Title,
                                                               ConvertStringToAspectRatio(info.Layout),
                                                               info.Copyright,
                                                               info.Description,
                                                               info.SupportsSharing,
                                                               info.Authors,
                                                               info.Fields,
                                                               thumbnailFormat.Files.First(),
                                                               size != LorvinixMediaImageSize.Full ? null : SelectFullMediaFormat(formats).Files.EmptyIfNull().FirstOrDefault(),
                                                               info.OrginalMediaFormat,
                                                               info.OriginalMediaFile,
                                                               info.PageCount);
                                                       })
                .WhereNotNull().ToReadOnlyCollection();
        }

        /// <summary>
        /// Intersperses two sequences, taking itemsToTakeFromFirst items from the first sequence, followed by itemsToTakeFromSecond
        /// from the second sequence, repeatedly until all of the sequences are exhausted. Once a sequence is exhausted, the
        /// remaining items of the other sequence are returned.
        /// </summary>
        public static IEnumerable<T> Intersperse<T>(IEnumerable<T> firstSequence, int itemsToTakeFromFirst, IEnumerable<T> secondSequence, int itemsToTakeFromSecond)
        {
            // Passing a null third sequence marks it as already finished, so only two sequences
            // take part.
            return Intersperse(firstSequence, itemsToTakeFromFirst, secondSequence, itemsToTakeFromSecond, null, 0);
        }

        /// <summary>
        /// Takes the given counts in turn from each non-null sequence until all are used up. A
        /// count of 0 or less means that sequence never yields and is treated as already
        /// finished. The enumerators are never disposed.
        /// </summary>
        public static IEnumerable<T> Intersperse<T>(
            IEnumerable<T> firstSequence,
            int itemsToTakeFromFirst,
            IEnumerable<T> secondSequence,
            int itemsToTakeFromSecond,
            IEnumerable<T> thirdSequence,
            int itemsToTakeFromThird)
        {
            // A "has more" flag turns false only after MoveNext fails, so once a sequence is
            // empty, later rounds skip it and the others keep yielding.
            bool firstHasMore, secondHasMore, thirdHasMore;

            firstHasMore = firstSequence != null && itemsToTakeFromFirst > 0;
            secondHasMore = secondSequence != null && itemsToTakeFromSecond > 0;
            thirdHasMore = thirdSequence != null && itemsToTakeFromThird > 0;

            var firstEnumerator = firstHasMore ? firstSequence.GetEnumerator() : null;
            var secondEnumerator = secondHasMore ? secondSequence.GetEnumerator() : null;
            var thirdEnumerator = thirdHasMore ? thirdSequence.GetEnumerator() : null;

            // Example: with first = a,b,c,d taking 2 and second = x taking 1, the output is a, b,
            // x, c, d.
            while (firstHasMore || secondHasMore || thirdHasMore)
            {
                // first set
                for (int i = 0; i < itemsToTakeFromFirst && firstHasMore; i++)
                {
                    firstHasMore = firstEnumerator.MoveNext();
                    if (firstHasMore)
                    {
                        yield return firstEnumerator.Current;
                    }
                }

                // second set
                for (int i = 0; i < itemsToTakeFromSecond && secondHasMore; i++)
                {
                    secondHasMore = secondEnumerator.MoveNext();
                    if (secondHasMore)
                    {
                        yield return secondEnumerator.Current;
                    }
                }

                // third set
                for (int i = 0; i < itemsToTakeFromThird && thirdHasMore; i++)
                {
                    thirdHasMore = thirdEnumerator.MoveNext();
                    if (thirdHasMore)
                    {
                        yield return thirdEnumerator.Current;
                    }
                }
            }
        }

        /// <summary>
        /// Mp4 and Pdf get their own labels. Any other format, including unknown ones, is labelled
        /// as an image.
        /// </summary>
        public static string GetMediaContentDescription(FileFormat fileFormat)
        {
            if (fileFormat == FileFormats.Mp4)
            {
                return OurResources.LorvinixMediaVideoContentLabel;
            }
            else if (fileFormat == FileFormats.Pdf)
            {
                return OurResources.LorvinixMediaPdfContentLabel;
            }
            else
            {
                return OurResources.LorvinixMediaImageConentLabel;
            }
        }

        public static string ConvertAspectRatioToString(AspectRatio? aspectRatio)
        {
            // A null value is treated like Other and becomes "other".
            switch (aspectRatio ?? AspectRatio.Other)
            {
                case AspectRatio.FourByThree:
                    return "fullscreen";
                case AspectRatio.SixteenByNine:
                    return "widescreen";
                default:
                    return "other";
            }
        }

        /// <summary>
        /// This is the inverse of ConvertAspectRatioToString. The match is exact and
        /// case-sensitive, so null or any unknown layout gives Other.
        /// </summary>
        public static AspectRatio ConvertStringToAspectRatio(string layout)
        {
            switch (layout)
            {
                case "fullscreen":
                    return AspectRatio.FourByThree;
                case "widescreen":
                    return AspectRatio.SixteenByNine;
                default:
                    return AspectRatio.Other;
            }
        }
    }
}
