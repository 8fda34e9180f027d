/*
 * Video display model that loads a video through the async worker and builds an
 * AudioVideoPlayerView for it. BeginLoadMedia starts the LoadWork iterator. LoadWork moves between
 * the thread pool and the synchronization context and plays either from an opened baggage stream
 * (Windows 7 or later with media caching) or from a file path. It also restores the saved position
 * and fills in related media. UnloadMedia cancels pending work, reports the viewed span, saves the
 * position, releases the player and deletes the media file, and Dispose routes through
 * UnloadMedia.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.Media.Display;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Windows;
using System.Windows.Media.Imaging;
using Sytato.Utility.Preferences;
using Sytato.Utility.Windows.Threading;
using Lorvinix.Documents.Contracts.Resources;
using Sytato.Utility.Threading;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
    public sealed class VideoDisplayModel : AudioVideoDisplayModel
    {
		#region Fields
		/// <summary>
		/// Added to the metadata height in GetNaturalHeightCore to leave room for the controls; a
		/// 360-pixel-high video reports 410.
		/// </summary>
		private const int c_standardVideoControlHeight = 50;
        private static readonly Logger Log = LogManager.GetLogger("VideoPlayer");
        private readonly Resource m_resource;
        private readonly MediaMetadata m_metadata;
        private string m_mediaPath;
		/// <summary>
		/// Set only together with PlayerView after a successful load, so UnloadMedia can use
		/// PlayerView whenever this is true.
		/// </summary>
		private bool m_bAttemptedVideoLoad = false;
        /// <summary>
        /// Token for the running LoadWork, passed by ref both when the worker starts and when it is
        /// cancelled.
        /// </summary>
        private AsyncWorkToken m_work;
		#endregion Fields

		#region Constructors
        internal VideoDisplayModel(MediaResourceDisplay display, ResourceDisplayArticle article, int nIndex, MediaMetadata metadata, PreferencesSource preferencesSource)
			: base(display, article, nIndex, metadata, preferencesSource)
		{
			m_resource = display.Resource;
			m_metadata = metadata;
		}
        #endregion
		
		// ********************************************************************************
		public override bool CanLoadResource()
		{
			// Before Windows 7 loading is always allowed; from Windows 7 on it depends on
			// VideoPlayer.CanPlayVideos.
			if (!EnvironmentUtility.IsWindows7OrLater())
				return true;
			return VideoPlayer.CanPlayVideos();
		}

        #region Methods

        public override void BeginLoadMedia()
		{
            // Does nothing when media is loaded, when a load already produced a player, or when
            // work is running with a live token.
            if (!IsMediaLoaded && !m_bAttemptedVideoLoad &&
                (IsWorking == false || m_work == null))
			{
                DispatcherAsyncWorker.Start(ResourceDisplay.AsyncWorkGroup, LoadWork(this), ref m_work);
			}
		}

        public override void UnloadMedia()
        {
            AsyncWorkTokenUtility.Cancel(ref m_work);

            // Only a completed load has a player whose viewed span and position can be saved; the
            // position is stored in milliseconds and read back by LoadWork.
            if (m_bAttemptedVideoLoad)
            {
                TrackResourceView();
                MediaPosition = (int)TimeSpan.FromTicks(PlayerView.MediaPosition).TotalMilliseconds;
                PlayerView.ReleaseStream();
                PlayerView = null;
                RaisePropertyChanged(PlayerViewProperty);
                IsMediaLoaded = false;
                m_bAttemptedVideoLoad = false;
            }

            // m_mediaPath holds the path the file-mode player was given and is null in stream
            // mode. A file still in use raises IOException, which is logged instead of thrown.
            if (!String.IsNullOrEmpty(m_mediaPath) && File.Exists(m_mediaPath))
            {
                try
                {
                    File.Delete(m_mediaPath);
                }
                catch (IOException)
                {
                    Log.Error("Could not delete temprorary audio file because it's in use: {0}", m_mediaPath);
                }
            }
        }

        private static IEnumerable<AsyncAction> LoadWork(VideoDisplayModel model)
        {
            Resource resource = model.m_resource;

            // Disposing the StartWorking scope ends the working state when the iterator stops,
            // including each early yield break.
            using (model.StartWorking())
            {
                bool isWindows7OrLater = EnvironmentUtility.IsWindows7OrLater();
                // Stream mode needs both Windows 7 or later and media caching; otherwise the video
                // plays from a file path.
                bool shouldUseNet4Video = isWindows7OrLater && model.IsMediaCachingEnabled;

                string errorMessage;
                string supportLink;
                if (model.CanLoadResource())
                {
                    string thumbnailPath = model.m_metadata.ThumbnailName;
                    string streamingPath = model.m_metadata.GetAppropriateVideoPath(false, !isWindows7OrLater);

                    string mediaPath = shouldUseNet4Video ? null
                                         : GetMediaPathBasedOnCache(resource, streamingPath, model.IsMediaCachingEnabled);

                    // In stream mode mediaPath is always null, so this fails only when there is no
                    // streaming path. In file mode it fails whenever GetMediaPathBasedOnCache
                    // returned null or empty.
                    if (String.IsNullOrEmpty(mediaPath) &&
                        (String.IsNullOrEmpty(streamingPath) || shouldUseNet4Video == false))
                    {
                        // This may occur because:
                        // 1) There's no external file at all
                        // 2) There's an external file, but in offline mode
                        Log.Error("No appropriate path found in resource [{0}] for video [{1}]. It's possible user is working offline.", resource.ResourceId, model.m_metadata.Name);

                        model.ErrorMessage = OurResources.MediaCouldNotBeLoaded;
                        model.SupportLink = OurResources.MediaPlayerSupportLink;

                        yield break;
                    }
                    // Opening the baggage, loading the thumbnail and generating related items all
                    // run on the thread pool.
                    yield return AsyncActions.SwitchToThreadPool;

                    Func<double> bytesCachedDelegate = null;
                    Stream stream = null;

                    // Either open the configured video or set our paths up for the MediaElement
                    if (shouldUseNet4Video)
                    {
                        stream = shouldUseNet4Video ? resource.OpenBaggage(streamingPath) : null;
                        if (stream != null)
                        {
                            // A zero-length stream is treated as unplayable. The code switches
                            // back to the synchronization context before setting ErrorMessage and
                            // SupportLink.
                            if (stream.Length == 0)
                            {
                                stream.Dispose();
                                stream = null;

                                yield return AsyncActions.SwitchToSyncContext;

                                Log.Info("Empty stream returned for video [{0}] in resource [{1}]", model.m_metadata.Name, resource.ResourceId);

                                model.ErrorMessage = OurResources.MediaCouldNotBeLoaded;
                                model.SupportLink = OurResources.MediaPlayerSupportLink;

                                yield break;
                            }
                            // Lets the stream-mode player ask how much of the baggage is cached
                            // while it plays.
                            bytesCachedDelegate = () => resource.GetBaggageCachedPercentage(streamingPath);
                        }
                    }

                    BitmapSource thumbnail = ResourceRichTextUtility.LoadImage(resource, thumbnailPath);
                    yield return AsyncActions.AllowCancel;

                    AsyncWorkItem<ReadOnlyCollection<RelatedMediaItemModel>> generateRelatedAction;
                    yield return AsyncActions.Execute(GenerateRelatedMediaModels(model), out generateRelatedAction);
                    ReadOnlyCollection<RelatedMediaItemModel> relatedMedia = generateRelatedAction.Result;
                    yield return AsyncActions.SwitchToSyncContext;

                    model.m_mediaPath = mediaPath;  // This must get set before constructing a MediaPlayer.
                    // Continuing playback starts at 0; otherwise the saved millisecond position is
                    // converted to ticks. A start within half a second of the end also restarts at
                    // 0: for a 120 s video with 119800 ms saved, 119.8 s >= 119.5 s, so playback
                    // starts at 0.
                    long startPos = model.ResourceDisplay.IsContinuingPlayback ? 0 : TimeSpan.FromMilliseconds(model.MediaPosition).Ticks;
                    long totalLength = TimeSpan.FromSeconds(model.m_metadata.VideoLength).Ticks;
                    if (startPos >= (totalLength - TimeSpan.FromSeconds(0.5).Ticks))
                    {
                        startPos = 0;
                    }

					if (shouldUseNet4Video)
					{
						// A null stream here means OpenBaggage returned none, because a
						// zero-length stream was already handled above.
						if (stream == null)
						{
							Log.Error("No stream returned for video [{0}] in resource [{1}]", model.m_metadata.Name, resource.ResourceId);
							model.ErrorMessage = OurResources.MediaCouldNotBeLoaded;
							model.SupportLink = OurResources.MediaPlayerSupportLink;
							yield break;
						}
						// The stream-mode player gets the cache-progress delegate; the file-mode
						// player below gets the path and no delegate.
						model.PlayerView = new AudioVideoPlayerView(
							stream,
							thumbnail,
                            model.m_metadata.Height,
                            model.m_metadata.Width,
                            startPos,
                            totalLength,
							bytesCachedDelegate);
					}
					else
					{
						model.PlayerView = new AudioVideoPlayerView(
							mediaPath,
							thumbnail,
							model.m_metadata.Height,
							model.m_metadata.Width,
                            startPos,
                            totalLength,
                            null);
					}

                    // Both flags are set together so BeginLoadMedia will not start again and
                    // UnloadMedia knows a player exists.
                    model.IsMediaLoaded = true;
                    model.m_bAttemptedVideoLoad = true;
                    model.RelatedItems = relatedMedia;

                    // Since MediaElement loads asynchronously, we are not able to handle errors that occur during the call
                    // to Play(), because we cannot attach a handler before Play is called to the Opened event.  So, we set
                    // this and handle things like playback position after the fact.
                    model.PlayerView.AutoStartPlayback = model.ResourceDisplay.IsContinuingPlayback;

                    // Resets the continue playback flag.  This is used by the video controller control when toggling videoZoom 
                    // level.
                    model.ResourceDisplay.IsContinuingPlayback = false;

                    // Success clears both messages with empty strings, not null. The early exits
                    // above set their own values and never reach the shared assignment below.
                    errorMessage = "";
                    supportLink = "";
                }
                else
                {
                    // When CanLoadResource is false, no player is built and the error goes through
                    // the shared assignment below.
                    errorMessage = OurResources.MediaCouldNotBeLoaded;
                    supportLink = OurResources.MediaPlayerSupportLink;
                }

                model.ErrorMessage = errorMessage;
                model.SupportLink = supportLink;
            }
        }

		public override bool CanZoomActualSize()
		{
			return false;
		}

		public override BitmapSource GetDisplayImage(Size displaySize)
		{
			// This gets called when the user is printing the image.  We dont really have an image of this media to print, so we'll just return no image.
			return null;
		}
		#endregion

		// ********************************************************************************
		protected override double GetNaturalHeightCore()
		{
			// This is called by the thumbnail preview panel to determine how tall a particular media item will be.
			return MetadataHeight + c_standardVideoControlHeight;
		}

		// ********************************************************************************
		protected override double GetNaturalWidthCore()
		{
			// This is called by the thumbnail preview panel to determine how wide a particular media item will be.
			return MetadataWidth;
		}

		// ********************************************************************************
		protected override void Dispose(bool bDisposing)
		{
			// UnloadMedia runs only on explicit disposal, and the finally runs base disposal even
			// if unloading throws.
			try
			{
				if (bDisposing)
					UnloadMedia();
			}
			finally
			{
				base.Dispose(bDisposing);
			}
		}

    }
}
