/*
 * Holds the bindable state of one audio or video player: a stream or a file path, size, thumbnail,
 * duration, position, rate, volume and play state. Each setter goes through SetPropertyField with
 * a name from the static name fields, and AudioDisplayModel matches its PropertyChanged events
 * against those names. Each change to MediaPosition widens a seek range kept in
 * EarliestSeekPosition and LatestSeekPosition. The stream's lifetime is reference counted:
 * RetainStream adds a holder, and ReleaseStream disposes the stream when the count reaches zero.
 * Play and Pause are exposed as Behavior objects that pair each action with its availability
 * check.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using Sytato.Utility;
using System.Windows.Media.Imaging;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
    [ObjectiveCVisible]
    public sealed class AudioVideoPlayerView : DataModel
    {
        /// <summary>
        /// Names are taken from lambdas, so listeners compare args.PropertyName against these
        /// fields, as AudioDisplayModel does with PlaybackRateProperty.
        /// </summary>
        public static readonly string MediaStreamProperty = ExpressionUtility.GetPropertyName((AudioVideoPlayerView x) => x.MediaStream);
        public static readonly string MediaPathProperty = ExpressionUtility.GetPropertyName((AudioVideoPlayerView x) => x.MediaPath);
        public static readonly string MediaHeightProperty = ExpressionUtility.GetPropertyName((AudioVideoPlayerView x) => x.MediaHeight);
        public static readonly string MediaWidthProperty = ExpressionUtility.GetPropertyName((AudioVideoPlayerView x) => x.MediaWidth);
        public static readonly string ThumbnailProperty = ExpressionUtility.GetPropertyName((AudioVideoPlayerView x) => x.MediaStream);
        public static readonly string MediaDurationProperty = ExpressionUtility.GetPropertyName((AudioVideoPlayerView x) => x.MediaDuration);
        public static readonly string MediaPositionProperty = ExpressionUtility.GetPropertyName((AudioVideoPlayerView x) => x.MediaPosition);
        public static readonly string PlaybackRateProperty = ExpressionUtility.GetPropertyName((AudioVideoPlayerView x) => x.PlaybackRate);
        public static readonly string VolumeProperty = ExpressionUtility.GetPropertyName((AudioVideoPlayerView x) => x.Volume);
        public static readonly string EarliestSeekPositionProperty = ExpressionUtility.GetPropertyName((AudioVideoPlayerView x) => x.EarliestSeekPosition);
        public static readonly string LatestSeekPositionProperty = ExpressionUtility.GetPropertyName((AudioVideoPlayerView x) => x.LatestSeekPosition);
        public static readonly string StartingPositionProperty = ExpressionUtility.GetPropertyName((AudioVideoPlayerView x) => x.StartingPosition);
        public static readonly string IsPlayingProperty = ExpressionUtility.GetPropertyName((AudioVideoPlayerView x) => x.IsPlaying);
        public static readonly string AutoStartPlaybackProperty = ExpressionUtility.GetPropertyName((AudioVideoPlayerView x) => x.AutoStartPlayback);

        private long m_mediaDuration;
        /// <summary>
        /// -1 means unset; for the seek bounds it makes the first position change set both bounds
        /// to that position.
        /// </summary>
        private long m_mediaPosition = -1;
        private long m_earliestSeekPosition = -1;
        private long m_latestSeekPosition = -1;
        /// <summary>
        /// Neither constructor sets this; their mediaPosition argument goes to MediaPosition.
        /// </summary>
        private TimeSpan m_startingPosition;

        private double m_playbackRate;
        private double m_volume;
        private bool m_isPlaying;
        private bool m_autoStartPlayback;

        private Stream m_stream;
        private string m_path;
        private int m_mediaHeight;
        private int m_mediaWidth;
        private BitmapSource m_thumbnail;

        /// <summary>
        /// Number of holders of m_stream; ReleaseStream disposes the stream when the count drops to
        /// zero.
        /// </summary>
        private int m_streamRefCount;


        /// <summary>
        /// AudioDisplayModel passes null for path-based views and a cache-percentage delegate for
        /// streamed ones.
        /// </summary>
        private readonly Func<double> m_getCacheDownloadPercentage;


        public AudioVideoPlayerView(Stream stream, BitmapSource thumbnail, int height, int width, long mediaPosition, long mediaDuration,
                                    Func<double> getCacheDownloadPercentage)
        {
            // Properties are set through their setters, so setting MediaPosition here also seeds
            // both seek bounds. Volume starts at full, 1.
            MediaStream = stream;
            MediaHeight = height;
            MediaWidth = width;
            MediaDuration = mediaDuration;
            MediaPosition = mediaPosition;
            Thumbnail = thumbnail;
            Volume = 1;
            // The creator holds the first reference; AudioDisplayModel.UnloadMedia balances it
            // with ReleaseStream.
            m_streamRefCount = 1;
            m_getCacheDownloadPercentage = getCacheDownloadPercentage;
        }

        /// <summary>
        /// Path-based view: MediaStream stays null, so CanPlay and CanPause both return false for
        /// it.
        /// </summary>
        public AudioVideoPlayerView(string path, BitmapSource thumbnail, int height, int width, long mediaPosition, long mediaDuration,
                                    Func<double> getCacheDownloadPercentage)
        {
            MediaPath = path;
            MediaHeight = height;
            MediaWidth = width;
            MediaDuration = mediaDuration;
            MediaPosition = mediaPosition;
            Thumbnail = thumbnail;
            Volume = 1;
            m_getCacheDownloadPercentage = null;
            m_getCacheDownloadPercentage = getCacheDownloadPercentage;
        }

        public Stream MediaStream
        {
            get { return m_stream; }
            private set { SetPropertyField(MediaStreamProperty, value, ref m_stream); }
        }

        public void ReleaseStream()
        {
            // Interlocked keeps the decrement atomic across threads; only the call that reaches
            // exactly zero disposes.
            if (Interlocked.Decrement(ref m_streamRefCount) == 0)
            {
                DisposableUtility.Dispose(ref m_stream);
            }
        }

        public void RetainStream()
        {
            Interlocked.Increment(ref m_streamRefCount);
        }

        public string MediaPath
        {
            get { return m_path; }
            private set { SetPropertyField(MediaStreamProperty, value, ref m_path); }
        }

        public int MediaHeight
        {
            get { return m_mediaHeight; }
            private set { SetPropertyField(MediaHeightProperty, value, ref m_mediaHeight); }
        }

        public int MediaWidth
        {
            get { return m_mediaWidth; }
            private set { SetPropertyField(MediaWidthProperty, value, ref m_mediaWidth); }
        }

        public BitmapSource Thumbnail
        {
            get { return m_thumbnail; }
            private set { SetPropertyField(ThumbnailProperty, value, ref m_thumbnail); }
        }

        public long MediaDuration
        {
            get { return m_mediaDuration; }
            set { SetPropertyField(MediaDurationProperty, value, ref m_mediaDuration); }
        }

        public long MediaPosition
        {
            get { return m_mediaPosition; }
            set
            {
                // Runs only when the value changed. Earliest takes the minimum and latest the
                // maximum of the positions seen; for example, 100, then 50, then 300 gives
                // earliest 50 and latest 300.
                if (SetPropertyField(MediaPositionProperty, value, ref m_mediaPosition))
                {
                    LatestSeekPosition = m_latestSeekPosition != -1
                                             ? Math.Max(m_mediaPosition, m_latestSeekPosition)
                                             : m_mediaPosition;
                    EarliestSeekPosition = m_earliestSeekPosition != -1
                                               ? Math.Min(m_mediaPosition, m_earliestSeekPosition)
                                               : m_mediaPosition;
                }
            }
        }

        /// <summary>
        /// Milliseconds view of the tick-based MediaPosition; for example, 2500 ms is 25,000,000
        /// ticks.
        /// </summary>
        public double MediaPositionMilliseconds
        {
            get { return TimeSpan.FromTicks(MediaPosition).TotalMilliseconds; }
            set { MediaPosition = TimeSpan.FromMilliseconds(value).Ticks; }
        }

        public double PlaybackRate
        {
            get { return m_playbackRate; }
            set { SetPropertyField(PlaybackRateProperty, value, ref m_playbackRate); }
        }

        public double Volume
        {
            get { return m_volume; }
            set { SetPropertyField(VolumeProperty, value, ref m_volume); }
        }

        public long EarliestSeekPosition
        {
            get { return m_earliestSeekPosition; }
            private set { SetPropertyField(EarliestSeekPositionProperty, value, ref m_earliestSeekPosition); }
        }

        public long LatestSeekPosition
        {
            get { return m_latestSeekPosition; }
            private set { SetPropertyField(LatestSeekPositionProperty, value, ref m_latestSeekPosition); }
        }

        public TimeSpan StartingPosition
        {
            get { return m_startingPosition; }
            set { SetPropertyField(StartingPositionProperty, value, ref m_startingPosition); }
        }

        public bool IsPlaying
        {
            get { return m_isPlaying; }
            set { SetPropertyField(IsPlayingProperty, value, ref m_isPlaying); }
        }

        public bool AutoStartPlayback
        {
            get { return m_autoStartPlayback; }
            set { SetPropertyField(AutoStartPlaybackProperty, value, ref m_autoStartPlayback); }
        }

        public Func<double> GetCacheDownloadPercentage
        {
            get { return m_getCacheDownloadPercentage; }
        }

        /// <summary>
        /// A stream is required; MediaPath alone is not enough.
        /// </summary>
        public bool CanPlay()
        {
            return MediaStream != null && !IsPlaying;
        }

        public void Play()
        {
            if (!CanPlay())
                return;
        }

        /// <summary>
        /// Each read returns a new Behavior pairing Play with CanPlay.
        /// </summary>
        public Behavior PlayBehavior
        {
            get { return new Behavior(Play, CanPlay); }
        }

        /// <summary>
        /// Mirrors CanPlay on IsPlaying, so at most one of the two is true at a time.
        /// </summary>
        public bool CanPause()
        {
            return MediaStream != null && IsPlaying;
        }

        public void Pause()
        {
            if (!CanPause())
                return;
        }

        public Behavior PauseBehavior
        {
            get { return new Behavior(Pause, CanPause); }
        }
    }
}
