/*
 * Abstract base for audio and video display models that holds the shared player view, error
 * message and support link. Subclasses build an AudioVideoPlayerView and assign it through the
 * protected PlayerView setter, and they report load failures through ErrorMessage and SupportLink.
 * MediaPosition keeps the playback position in preferences keyed by resource id and article name,
 * so the position outlives an unload. GetMediaPathBasedOnCache picks a file path before a player
 * is built, and TrackResourceView reads PlayerView, so it must only run while a player is set.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Threading;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.Media.Display;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Windows;
using Sytato.Utility.Preferences;
using Sytato.Utility.Windows.Threading;
using Lorvinix.Documents.Contracts.Resources;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
    public abstract class AudioVideoDisplayModel : MediaItemDisplayModel
    {
        #region Fields

        private readonly PreferencesSource m_preferencesSource;
        public static readonly String PlayerViewProperty = ExpressionUtility.GetPropertyName((AudioVideoDisplayModel x) => x.PlayerView);
        public static readonly String ErrorMessageProperty = ExpressionUtility.GetPropertyName((AudioDisplayModel x) => x.ErrorMessage);
        public static readonly String SupportLinkProperty = ExpressionUtility.GetPropertyName((AudioDisplayModel x) => x.SupportLink);

        private AudioVideoPlayerView m_videoViewModel;
        private string m_errorState = null;
        private string m_supportLink = null;

        #endregion Fields

        #region Constructors
		internal AudioVideoDisplayModel(MediaResourceDisplay display, ResourceDisplayArticle article, int nIndex, MediaMetadata metadata, PreferencesSource preferencesSource)
			: base(display, article, nIndex, metadata)
		{
		    // The preferences source is required because every MediaPosition read and write goes
		    // through it.
		    if (preferencesSource == null) throw new ArgumentNullException("preferencesSource");
		    m_preferencesSource = preferencesSource;
		}
        #endregion

        #region Properties
        public AudioVideoPlayerView PlayerView
        {
            get
            {
                return m_videoViewModel;
            }
            protected set
            {
                SetPropertyField(PlayerViewProperty, value, ref m_videoViewModel);
            }
        }

        public int MediaPosition
        {
            get
            {
                // A new ResourcePreferences wrapper is built on each access, and the value is
                // keyed by resource id plus Article.Name, so each article keeps its own position;
                // VideoDisplayModel stores milliseconds here.
                var prefs = new ResourcePreferences(m_preferencesSource, Article.Resource.ResourceId);
                return prefs.GetMediaPosition(Article.Name).GetValue();
            }

            set
            {
                var prefs = new ResourcePreferences(m_preferencesSource, Article.Resource.ResourceId);
                prefs.GetMediaPosition(Article.Name).SetValue(value);
            }
        }

        public string ErrorMessage
        {
            get
            {
                // VerifyAccess runs before every read of this field; writes go through
                // SetPropertyField with the matching property name.
                VerifyAccess();
                return m_errorState;
            }
            protected set
            {
                SetPropertyField(ErrorMessageProperty, value, ref m_errorState);
            }
        }

        /// <summary>
        /// A URL referencing the appropriate support article, or null
        /// </summary>
        public string SupportLink
        {
            get
            {
                VerifyAccess();
                return m_supportLink;
            }
            protected set
            {
                SetPropertyField(SupportLinkProperty, value, ref m_supportLink);
            }
        }
        #endregion

        #region Misc

        /// <summary>
        /// Returns the path to give a file-based player, or null. If the temporary path does not
        /// exist and the baggage item is cached, the baggage is copied into a temp file that keeps
        /// the baggage's extension, for example .mp4, and that temp path is returned. If the item
        /// is not cached but caching is enabled, an empty baggage stream yields null. Otherwise the
        /// baggage path comes back unchanged.
        /// </summary>
        protected static string GetMediaPathBasedOnCache(Resource resource, string baggagePath, bool isMediaCachingEnabled)
        {
            string extension = Path.GetExtension(baggagePath);
            string cachedMediaPath = Path.ChangeExtension(Path.GetTempFileName(), extension);

            if (!File.Exists(cachedMediaPath))
            {
                if (resource.BaggageItemIsCached(baggagePath))
                {
                    using (Stream mediaStream = resource.OpenBaggage(baggagePath))
                    using (Stream fileStream = File.Open(cachedMediaPath, FileMode.Create))
                    {
                        StreamUtility.CopyStream(mediaStream, fileStream);
                        baggagePath = cachedMediaPath;
                    }
                }
                else if (isMediaCachingEnabled)
                {
					using (Stream stream = resource.OpenBaggage(baggagePath))  // Sometimes with file-based assets in offline mode, if media caching is turned off, the stream will have a zero length.
					{
						if (stream.Length == 0)
							baggagePath = null;
					}
                }
            }
            return baggagePath;
        }

        protected void TrackResourceView()
        {
            // The player gives seek positions and duration in ticks, and these are converted to
            // whole milliseconds.
            int startPositionInMilliseconds = (int)TimeSpan.FromTicks(PlayerView.EarliestSeekPosition).TotalMilliseconds;
            int endPositionInMilliseconds = (int)TimeSpan.FromTicks(PlayerView.LatestSeekPosition).TotalMilliseconds;
            int durationMilliseconds = (int)TimeSpan.FromTicks(PlayerView.MediaDuration).TotalMilliseconds;

            // An end within 500 ms of the duration counts as reaching the end. Example: with a
            // duration of 60000, a latest position of 59700 and an earliest of 15000, 59700 >=
            // 59500, so the end becomes 60000. The ratios 0.25 and 1.0 then give 2500 and 10000.
            if (endPositionInMilliseconds >= (durationMilliseconds - TimeSpan.FromSeconds(0.5).Milliseconds))
            {
                endPositionInMilliseconds = durationMilliseconds;
            }

            double startRatio = (double)startPositionInMilliseconds / (double)durationMilliseconds;
            double endRatio = (double)endPositionInMilliseconds / (double)durationMilliseconds;

            int startBaseTenThousand, endBaseTenThousand;
            startBaseTenThousand = (int)(startRatio * 10000d);
            endBaseTenThousand = (int)(endRatio * 10000d);

            // An empty or backward span, or a negative value, is not reported.
            if (startBaseTenThousand >= endBaseTenThousand ||
                startBaseTenThousand < 0 ||
                endBaseTenThousand < 0)
            {
                return;
            }

            // The span is reported in parts of ten thousand of the media length, the same scale
            // XpsDisplayModel uses when it reports 0 to 10000.
            ResourceDisplay.TrackResourceView(this.Index, startBaseTenThousand, endBaseTenThousand);
        }
        #endregion
    }
}
