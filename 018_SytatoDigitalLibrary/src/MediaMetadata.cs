using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using JetBrains.Annotations;
using Sytato.DataTypes;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Invariant;
using Sytato.Utility.Net;

namespace Sytato.DigitalLibrary
{
    [ObjectiveCVisible]
    public sealed class MediaMetadata
    {
        /// <summary>
        /// Keys into Attributes read by the stereo info; their values are parsed with
        /// GetAttributeAsInt or GetAttributeAsDouble.
        /// </summary>
        public const string StereoPixelWidthAttribute = "stereo-pixel-width";
        public const string StereoPixelHeightAttribute = "stereo-pixel-height";
        public const string StereoWidthAttribute = "stereo-width";
        public const string StereoHeightAttribute = "stereo-height";
        public const string StereoLeftXAttribute = "stereo-left-x";
        public const string StereoLeftYAttribute = "stereo-left-y";
        public const string StereoRightXAttribute = "stereo-right-x";
        public const string StereoRightYAttribute = "stereo-right-y";
        public const string StereoDisplacementAttribute = "stereo-displacement";
        /// <summary>
        /// The attribute listing the ids of related media items, separated by spaces.
        /// </summary>
        public const string RelatedIdsAttribute = "related-ids";

        /// <summary>
        /// Key in AlternateSources whose list holds other encodings of the same item, both local
        /// image files and external URLs with a bit-rate folder.
        /// </summary>
        public const string AlternateFormatKey = "alt-format";
        private const string c_blackAndWhiteAlternateSourcesKey = "alt-bw";
        public const string WordTimeCodePositionsKey = "time-code-word-positions";
        public const string MilestoneTimeCodePositionsKey = "time-code-milestone-positions";

        private const string c_xpsExtension = ".xps";
        private const string c_pdfExtension = ".pdf";
        private const string c_supportedVideoExtension = ".mp4";
        private const string c_legacyWindowsVideoExtension = ".wmv";
        private const string c_m3U8Extension = ".m3u8";
        private const string c_supportedAudioExtension = ".mp3";

        private readonly string m_name;
        private readonly string m_mediaId;
        private readonly string m_thumbnailName;
        private readonly ReadOnlyCollection<IEnumerable<RichTextElement>> m_titles;
        private readonly ReadOnlyCollection<string> m_tags;
        private readonly ReadOnlyCollection<DataTypeReference> m_references;
        private readonly Dictionary<string, IEnumerable<string>> m_topics;
        private readonly ReadOnlyCollection<IEnumerable<RichTextElement>> m_descriptions;
        private readonly ReadOnlyCollection<IEnumerable<RichTextElement>> m_copyrights;
        private readonly ReadOnlyCollection<IEnumerable<RichTextElement>> m_credits;
        private readonly MediaMetadataMapSpots m_mapSpots;
        private readonly Dictionary<string, IEnumerable<string>> m_alternateSources;
        private readonly ReadOnlyCollection<DataTypeReference> m_allReferencesFromEverywhere;
        private readonly int m_width;
        private readonly int m_height;
        private readonly int m_videoLength;
        private readonly ReadOnlyDictionary<string, string> m_attributes;

        #region Loading/Caching/etc

        public MediaMetadata([NotNull] string name, [NotNull] string mediaId, [NotNull] string thumbnailName,
                              [NotNull] ReadOnlyCollection<IEnumerable<RichTextElement>> titles,
                              [NotNull] ReadOnlyCollection<string> tags,
                              [NotNull] ReadOnlyCollection<DataTypeReference> references,
                              [NotNull] Dictionary<string, IEnumerable<string>> topics,
                              [NotNull] ReadOnlyCollection<IEnumerable<RichTextElement>> descriptions,
                              [NotNull] ReadOnlyCollection<IEnumerable<RichTextElement>> copyrights,
                              [NotNull] ReadOnlyCollection<IEnumerable<RichTextElement>> credits,
                              [NotNull] MediaMetadataMapSpots mapSpots,
                              [NotNull] Dictionary<string, IEnumerable<string>> alternateSources,
                              [NotNull] ReadOnlyCollection<DataTypeReference> allReferencesFromEverywhere,
                              int width, int height, int videoLength,
                              [NotNull] ReadOnlyDictionary<string, string> attributes)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (mediaId == null)
                throw new ArgumentNullException("mediaId");
            if (thumbnailName == null)
                throw new ArgumentNullException("thumbnailName");
            if (titles == null)
                throw new ArgumentNullException("titles");
            if (tags == null)
                throw new ArgumentNullException("tags");
            if (references == null)
                throw new ArgumentNullException("references");
            if (topics == null)
                throw new ArgumentNullException("topics");
            if (descriptions == null)
                throw new ArgumentNullException("descriptions");
            if (copyrights == null)
                throw new ArgumentNullException("copyrights");
            if (credits == null)
                throw new ArgumentNullException("credits");
            if (mapSpots == null)
                throw new ArgumentNullException("mapSpots");
            if (alternateSources == null)
                throw new ArgumentNullException("alternateSources");
            if (allReferencesFromEverywhere == null)
                throw new ArgumentNullException("allReferencesFromEverywhere");
            if (attributes == null)
                throw new ArgumentNullException("attributes");

            m_name = name;
            m_mediaId = mediaId;
            m_thumbnailName = thumbnailName;
            m_titles = titles;
            m_tags = tags;
            m_references = references;
            m_topics = topics;
            m_descriptions = descriptions;
            m_copyrights = copyrights;
            m_credits = credits;
            m_mapSpots = mapSpots;
            m_alternateSources = alternateSources;
            m_allReferencesFromEverywhere = allReferencesFromEverywhere;
            m_width = width;
            m_height = height;
            m_videoLength = videoLength;
            m_attributes = attributes;
        }

        #endregion

        [NotNull]
        public string Name
        {
            get { return m_name; }
        }

        [NotNull]
        public string MediaId
        {
            get { return m_mediaId; }
        }

        [NotNull]
        public string ThumbnailName
        {
            get { return m_thumbnailName; }
        }

        [NotNull]
        public ReadOnlyCollection<IEnumerable<RichTextElement>> Titles
        {
            get { return m_titles; }
        }

        [NotNull]
        public ReadOnlyCollection<string> Tags
        {
            get { return m_tags; }
        }

        [NotNull]
        public ReadOnlyCollection<DataTypeReference> References
        {
            get { return m_references; }
        }

        [NotNull]
        public Dictionary<string, IEnumerable<string>> Topics
        {
            get { return m_topics; }
        }

        [NotNull]
        public ReadOnlyCollection<IEnumerable<RichTextElement>> Descriptions
        {
            get { return m_descriptions; }
        }

        [NotNull]
        public ReadOnlyCollection<IEnumerable<RichTextElement>> Copyrights
        {
            get { return m_copyrights; }
        }

        [NotNull]
        public ReadOnlyCollection<IEnumerable<RichTextElement>> Credits
        {
            get { return m_credits; }
        }

        [NotNull]
        public MediaMetadataMapSpots MapSpots
        {
            get { return m_mapSpots; }
        }

        [NotNull]
        public Dictionary<string, IEnumerable<string>> AlternateSources
        {
            get { return m_alternateSources; }
        }

        [NotNull]
        public ReadOnlyCollection<DataTypeReference> AllReferencesFromEverywhere
        {
            get { return m_allReferencesFromEverywhere; }
        }

        public int Width
        {
            get { return m_width; }
        }

        public int Height
        {
            get { return m_height; }
        }

        public int VideoLength
        {
            get { return m_videoLength; }
        }

        [NotNull]
        public ReadOnlyDictionary<string, string> Attributes
        {
            get { return m_attributes; }
        }

        public ReadOnlyCollection<MediaColor> AvailableColors
        {
            get
            {
                // Null, not an empty list, for anything that is not an image; original colour is
                // always listed for an image, even when no supported colour file exists.
                if (!IsImage)
                    return null;
                var available = new List<MediaColor>{ MediaColor.OriginalColor };
                if (GetBlackAndWhiteImagePath() != null)
                    available.Add(MediaColor.BlackAndWhite);

                return available.AsReadOnly();
            }
        }

        public bool HasSize()
        {
            // Both sides must be positive; a zero or negative size from the data counts as
            // unknown.
            return Width > 0 && Height > 0;
        }

        public Size? GetSizeOrDefault()
        {
            if (!HasSize())
                return null;

            return new Size(Width, Height);
        }

        public MediaMetadataStereoInfo GetStereoInfo()
        {
            return MediaMetadataStereoInfo.CreateRelativeTo(this);
        }

        public double? GetAttributeAsDouble(string strAttributeKey)
        {
            double? dblValue = null;
            double dblTemp;
            // Unknown keys and unparsable values both give null. Invariant culture makes "1.5"
            // parse the same on every locale.
            if (Attributes.ContainsKey(strAttributeKey) && 
                double.TryParse(Attributes[strAttributeKey], NumberStyles.Float, CultureInfo.InvariantCulture, out dblTemp))
            {
                dblValue = dblTemp;
            }
            return dblValue;
        }

        public int? GetAttributeAsInt(string strAttributeKey)
        {
            int? iValue = null;
            int iTemp;
            // NumberStyles.None accepts only plain digits, so "-3", " 3" or "+3" give null rather
            // than a number.
            if (Attributes.ContainsKey(strAttributeKey) && 
                int.TryParse(Attributes[strAttributeKey], NumberStyles.None, CultureInfo.InvariantCulture, out iTemp))
            {
                iValue = iTemp;
            }
            return iValue;
        }

        /// <summary>
        ///   Indicates whether the host platform supports XPS.
        /// </summary>
        public static bool PlatformSupportsXpsImages { get { return true; } }

        /// <summary>
        ///   Indicates whether the host platform supports PDFs
        /// </summary>
        private static bool PlatformSupportsPdfImages { get { return false; } }

        /// <summary>
        /// Measured once per process on first use and then cached, so one slow or failed probe
        /// fixes the download quality until restart.
        /// </summary>
        private static readonly LazyObject<BitRate> s_lazyBestBitRate = new LazyObject<BitRate>(() =>
        {
            try
            {
                var webRequest = (HttpWebRequest) WebRequest.Create("http://resources.cdn.example/_network/largefile.bin");
                webRequest.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
                using (var response = webRequest.GetHttpResponse())
                using (var stream = response.GetResponseStream())
                {
                    if (stream != null)
                    {
                        // -1 means the server sent no length; a fixed buffer of one million bytes
                        // is used then. A length above int range would overflow this cast.
                        int desiredLength = (int)response.ContentLength;
                        if (desiredLength == -1)
                            desiredLength = 1000000;

                        int totalRead = 0;
                        byte[] buffer = new byte[desiredLength];
                        var stopwatch = new Stopwatch();
                        stopwatch.Start();
                        // Reads for about one second or until the buffer is full, whichever comes
                        // first. A Read returning 0 at end of stream keeps looping until the
                        // second passes.
                        do
                        {
                            totalRead += stream.Read(buffer, totalRead, (desiredLength - totalRead));
                        } while (stopwatch.ElapsedMilliseconds < 1000 && totalRead < desiredLength);
                        stopwatch.Stop();

                        var bits = (long)(totalRead*8);
                        var kiloBits = bits/1000;
                        var seconds = stopwatch.Elapsed.TotalSeconds;

                        // Kilobits per second, compared against the BitRate values. Example:
                        // 500,000 bytes in 1 s gives 4,000,000 bits, 4000 kbit/s, which is
                        // MediumNetwork.
                        var bitRate = (long)(kiloBits / seconds);

                        // Checked from highest to lowest so the first match is the largest tier
                        // not above the measured rate.
                        if (bitRate >= (int)BitRate.FastNetwork)
                            return BitRate.FastNetwork;
                        if (bitRate >= (int)BitRate.MediumNetwork)
                            return BitRate.MediumNetwork;
                        if (bitRate >= (int)BitRate.SlowNetwork)
                            return BitRate.SlowNetwork;
                        if (bitRate >= (int)BitRate.Cable)
                            return BitRate.Cable;
                        if (bitRate >= (int)BitRate.Dsl)
                            return BitRate.Dsl;
                        return BitRate.Dialup;
                    }
                    else
                        return BitRate.NoConnection;
                }
            }
            catch (WebException)
            {
                // Only WebException maps to NoConnection; other failures propagate out of the lazy
                // value.
                return BitRate.NoConnection;
            }
        });

        /// <summary>
        /// Values are kilobits per second and are compared with the numeric bit-rate folder in
        /// external paths. Fastest is an alias, so it equals FastNetwork in comparisons and
        /// switches.
        /// </summary>
        private enum BitRate
        {
            NoConnection = 0,
            Dialup = 210,
            Dsl = 410,
            Cable = 800,
            SlowNetwork = 1600,
            MediumNetwork = 2510,
            FastNetwork = 4510,
            Fastest = FastNetwork,
        }

        /// <summary>
        /// Indicates whether or not the current platform supports the image. If the media isn't an image,
        /// this method will return false.
        /// </summary>
        public bool IsImage
        {
            get
            {
                string extension = Path.GetExtension(Name);
                // PDF counts as an image here even though PlatformSupportsPdfImages is false, so
                // IsImage can be true while no image path is returned.
                return IsImageExtension(extension) || IsXpsExtension(extension) || IsPdfExtension(extension);
            }
        }

        /// <summary>
        /// Indicates whether or not the current platform supports the video. If the media isn't a video,
        /// this method will return false.
        /// </summary>
        public bool IsVideo
        {
            get
            {
                string extension = Path.GetExtension(Name);
                return c_supportedVideoExtension.Equals(extension, StringComparison.OrdinalIgnoreCase)
                    || c_legacyWindowsVideoExtension.Equals(extension, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Indicates whether or not the current platform supports the audio. If the media isn't audio,
        /// this method will return false.
        /// </summary>
        public bool IsAudio
        {
            get
            {
                string extension = Path.GetExtension(Name);
                return c_supportedAudioExtension.Equals(extension, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// This will return a path to a still image of the given color type. If the image doesn't exist
        /// in that color type, it will return a black and white image path if the caller wanted grayscale.
        /// Otherwise it will return the original color image path. If a supported image path cannot 
        /// be found for any reason, it will return null.
        /// </summary>
        /// <remarks>
        /// When requesting the original color image, this method will not check whether the Name path
        /// is supported by the platform. The data provider should ensure that it only returns supported
        /// paths.
        /// </remarks>
        [CanBeNull]
        public string GetImagePath(MediaColor color)
        {
            switch (color)
            {
                case MediaColor.OriginalColor:
                    return GetOriginalColorImagePath();
                case MediaColor.BlackAndWhite:
                    // Falls back to colour when no supported black-and-white file exists, so
                    // callers asking for grayscale may still get a colour image.
                    return GetBlackAndWhiteImagePath()
                           ?? GetOriginalColorImagePath();
                default:
                    throw new InvalidOperationException("Unsupported MediaColor: '{0}'".FormatInvariant(color));
            }
        }

        public static bool IsXpsImage([NotNull] string imagePath)
        {
            string extension = Path.GetExtension(imagePath);
            return IsXpsExtension(extension);
        }

        public static bool IsPdfImage([NotNull] string imagePath)
        {
            var extension = Path.GetExtension(imagePath);
            return IsPdfExtension(extension);
        }

        /// <summary>
        /// This will return all of the paths that will enable us to download this external resource
        /// accounting for different formats and bit rates.
        /// </summary>
        public ReadOnlyCollection<string> GetBestQualityExternalPathsForCache()
        {
            // Local media need no download, so they give an empty list rather than null.
            if (!IsExternalMedia())
                return ListUtility.CreateReadOnlyCollection<string>();

            var paths = new List<string>();
            if (IsImage)
            {
                paths.Add(GetOriginalColorImagePath());
                // Either path may be null; nulls are dropped below.
                paths.Add(GetBlackAndWhiteImagePath());
            }
            else if (IsVideo)
            {
                paths.Add(GetExternalVideoPath(true, false));
            }
            else if (IsAudio)
            {
                paths.Add(GetExternalAudioPath(true));
            }
            return paths.WhereNotNull().ToReadOnlyCollection();
        }

        /// <summary>
        /// Returns the path to the best quality external video available for download from the servers.
        /// </summary>
        /// <param name="getLargestBitRate">Returns the largest bit rate video. If false, this will detect the appropriate bit rate for the current machine.</param>
        public string GetExternalVideoPath(bool getLargestBitRate, bool useLegacyWindowsFormat)
        {
            // With getLargestBitRate false the first call may block for the network probe.
            return GetExternalPath(useLegacyWindowsFormat ? c_legacyWindowsVideoExtension : c_supportedVideoExtension, getLargestBitRate ? BitRate.FastNetwork : s_lazyBestBitRate.Value);
        }

        public Uri GetM3U8Path()
        {
            // Null when neither Name nor the alternate formats contain an external .m3u8 URL.
            return GetExternalBaggagePaths().FirstOrDefault(path => string.Equals(Path.GetExtension(path.Segments.Last()), c_m3U8Extension, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns the path to the best quality external audio available for download from the servers.
        /// </summary>
        /// <param name="getLargestBitRate">Returns the largest bit rate audio file. If false, this will detect the appropriate bit rate for the current machine.</param>
        public string GetExternalAudioPath(bool getLargestBitRate)
        {
            return GetExternalPath(c_supportedAudioExtension, getLargestBitRate ? BitRate.FastNetwork : s_lazyBestBitRate.Value);
        }

        /// <summary>
        /// The path to play the video from: the server's (as <see cref="GetExternalVideoPath"/>) for external
        /// media, otherwise its baggage name.
        /// </summary>
        public string GetAppropriateVideoPath(bool getLargestBitRate, bool useLegacyWindowsFormat)
        {
            return IsExternalMedia() ? GetExternalVideoPath(getLargestBitRate, useLegacyWindowsFormat) : Name;
        }

        /// <summary>
        /// The path to play the audio from: the server's for external media, otherwise its baggage name.
        /// </summary>
        public string GetAppropriateAudioPath(bool getLargestBitRate)
        {
            return IsExternalMedia() ? GetExternalAudioPath(getLargestBitRate) : Name;
        }

        /// <summary>
        /// The ids of the related media items (<see cref="RelatedIdsAttribute"/>); empty when none are listed.
        /// </summary>
        public ReadOnlyCollection<string> RelatedIds
        {
            get
            {
                string strIds;
                return (m_attributes.TryGetValue(RelatedIdsAttribute, out strIds) ? strIds.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0]).ToList().AsReadOnly();
            }
        }

        /// <summary>
        /// Indicates whether or not the media is URL driven.
        /// </summary>
        public bool IsExternalMedia()
        {
            return IsExternalMediaSource(Name);
        }

        private IEnumerable<Uri> GetExternalBaggagePaths()
        {
            // Name comes first, so for equal bit rates the ordering below keeps it ahead of
            // alternates.
            if (IsExternalMedia())
                yield return new Uri(Name);

            if (AlternateSources.ContainsKey(AlternateFormatKey))
                foreach (var source in AlternateSources[AlternateFormatKey])
                    if (IsExternalMediaSource(source))
                        yield return new Uri(source);
        }

        private bool IsExternalMediaSource(string source)
        {
            // Only http and https count as external; Uri would throw here on a malformed URL.
            return source.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || source.StartsWith("https:", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the path to the best quality external media file with the given extension available for download from the servers.
        /// </summary>
        private string GetExternalPath(string extension, BitRate desiredMaxBitRate)
        {
            var externalPaths = GetExternalBaggagePaths().Where(path => string.Equals(Path.GetExtension(path.Segments.Last()), extension, StringComparison.OrdinalIgnoreCase))
                .Select(path =>
                {
                    var segmentPosition = (path.Segments.Length - 2);
                    var bitRateDirectory = path.Segments[segmentPosition];
                    bitRateDirectory = bitRateDirectory.Substring(0, bitRateDirectory.Length - 1);
                    var bitRate = InvariantConvert.ParseInt32(bitRateDirectory);
                    return new { Path = path, BitRate = bitRate };
                }).OrderByDescending(x => x.BitRate);

            var bestSourcePath =
                externalPaths.FirstOrDefault(x => x.BitRate <= (int)desiredMaxBitRate)
                ??
                externalPaths.LastOrDefault();

            return bestSourcePath == null ? null : bestSourcePath.Path.OriginalString;
        }


        /// <summary>
        /// This method will check the metadata and see if the alternate formats hold an original color 
        /// version of the image. If it does, it will return that (assuming it is a supported platform
        /// image format, otherwise null.
        /// </summary>
        private string GetOriginalColorImagePath()
        {
            // If the Name is a still image in this platform's format return it.
            if (PlatformSupportsImageFormat(Name))
                return Name;

            // If we are unable to find an alternate format in the alternate sources section of the metadata,
            // assume that we are unable to load this image on this platform
            string foundImage =
                AlternateSources.GetValueOrDefault(AlternateFormatKey).EmptyIfNull()
                .FirstOrDefault(PlatformSupportsImageFormat);

            return foundImage;
        }

        private string GetBlackAndWhiteImagePath()
        {
            if (AlternateSources == null)
                return null;

            string foundImage =
                AlternateSources.GetValueOrDefault(c_blackAndWhiteAlternateSourcesKey).EmptyIfNull().FirstOrDefault(PlatformSupportsImageFormat);

            return foundImage;
        }

        /// <summary>
        ///   Indicates whether the host platform supports the format of the given image.
        /// </summary>
        private static bool PlatformSupportsImageFormat(string imagePath)
        {
            string extension = Path.GetExtension(imagePath);
            // Extensions are compared ignoring case; Path.GetExtension includes the leading dot.
            return IsImageExtension(extension)
                || (PlatformSupportsXpsImages && IsXpsExtension(extension))
                || (PlatformSupportsPdfImages && IsPdfExtension(extension));
        }

        private static bool IsImageExtension(string extension){ 
            return s_imageExtensions.Contains(extension); 
        }

        private static bool IsXpsExtension(string extension)
        {
            return c_xpsExtension.Equals(extension, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsPdfExtension(string extension)
        {
            return c_pdfExtension.Equals(extension, StringComparison.OrdinalIgnoreCase);
        }

        private static readonly HashSet<string> s_imageExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase){ ".bmp", ".gif", ".hsg", ".jpeg", ".jpg", ".png", ".tif", ".tiff" };
    }
}
