/*
 * Loads an audio resource for display in the background and tears it down again. BeginLoadMedia
 * starts LoadWork as dispatcher async work tracked by m_work. LoadWork chooses between streaming
 * from the resource's baggage and a local media path. It moves to the thread pool to open the
 * stream, load the thumbnail and gather related items, then returns to the sync context to build
 * an AudioVideoPlayerView. UnloadMedia cancels pending work, saves the playback position, releases
 * the player's stream and tries to delete the file in m_mediaPath. m_bAttemptedAudioLoad links the
 * two: LoadWork sets it only after it has built a player, and UnloadMedia clears it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Imaging;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Preferences;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Threading;
using Sytato.Utility.Windows.Controls;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
    [ObjectiveCVisible]
    public sealed class AudioDisplayModel : AudioVideoDisplayModel
    {
        /// <summary>
        /// Extra pixels added below the metadata height for the player controls; used by
        /// GetNaturalHeightCore.
        /// </summary>
        private const int c_standardAudioControlHeight = 50;
        /// <summary>
        /// Upper bound on delete tries for the local media file in UnloadMedia.
        /// </summary>
        private const int c_deleteAttempts = 10;

        #region Private Data

        private readonly DigitalLibrary.Resource m_resource;
        private readonly MediaMetadata m_metadata;
        /// <summary>
        /// Local media path, used only when not streaming; LoadWork stores it on the sync context
        /// and UnloadMedia tries to delete it. When streaming, LoadWork stores null here.
        /// </summary>
        private string m_mediaPath;

        /// <summary>
        /// Set only after LoadWork has built a player view. A load that ends early leaves it false,
        /// so BeginLoadMedia may try again. It also decides whether UnloadMedia tears down a
        /// player.
        /// </summary>
        private bool m_bAttemptedAudioLoad;
        /// <summary>
        /// Token of the running load, passed by ref so starting and cancelling can replace or clear
        /// it.
        /// </summary>
        private AsyncWorkToken m_work;

        #endregion

        #region Private Properties

        // ReSharper disable once InconsistentNaming
        private static readonly Logger Log = LogManager.GetLogger("AudioPlayer");

        #endregion

        public AudioDisplayModel(MediaResourceDisplay display, ResourceDisplayArticle article, int nIndex, MediaMetadata metadata, PreferencesSource preferencesSource)
            : base(display, article, nIndex, metadata, preferencesSource)
        {
            m_resource = display.Resource;
            m_metadata = metadata;
        }

        public override void BeginLoadMedia()
        {
            if (!IsMediaLoaded && !m_bAttemptedAudioLoad)
            {
                // IsWorking is true while LoadWork's StartWorking scope is open; a new load starts
                // only if no work is running or no token is held.
                if (!IsWorking || m_work == null)
                    DispatcherAsyncWorker.Start(ResourceDisplay.AsyncWorkGroup, LoadWork(this), ref m_work);
            }
        }

        public override void UnloadMedia()
        {
            // Cancels any load still in progress before the player is torn down.
            AsyncWorkTokenUtility.Cancel(ref m_work);
           
            if (m_bAttemptedAudioLoad)
            {
                TrackResourceView();
                // Stores the player's position, in ticks, as milliseconds; LoadWork converts it
                // back to ticks on the next load. For example, 30,000,000 ticks becomes 3000 ms.
                MediaPosition = (int)TimeSpan.FromTicks(PlayerView.MediaPosition).TotalMilliseconds;

                // Unsubscribing first means rate changes from the discarded view no longer reach
                // ResourceDisplay.
                PlayerView.PropertyChanged -= PlayerView_PropertyChanged;
                PlayerView.ReleaseStream();
                PlayerView = null;

                IsMediaLoaded = false;
                m_bAttemptedAudioLoad = false;
            }
            // Makes up to c_deleteAttempts tries and stops at the first success. If m_mediaPath is
            // a well-formed absolute URI, no delete is tried, isDeleted stays true, and the loop
            // exits at once without logging.
            if (!StringUtility.IsNullOrEmpty(m_mediaPath))
            {
                int i = 0;
                bool isDeleted = true;
                do
                {
                    if (!Uri.IsWellFormedUriString(m_mediaPath, UriKind.Absolute))
                    {
                        isDeleted = FileUtility.TryDelete(m_mediaPath);
                    }
                    if (isDeleted)
                    {
                        break;
                    }

                    i++;

                } while (i < c_deleteAttempts);
                
                if (!isDeleted)
                {
                    Log.Error("Could not delete temporary audio file: {0}", m_mediaPath);
                }
            }
        }

        /// <summary>
        /// Iterator run by DispatcherAsyncWorker; each yielded AsyncAction tells it to switch
        /// threads, allow cancellation or run nested work. yield break ends the load early.
        /// </summary>
        private static IEnumerable<AsyncAction> LoadWork(AudioDisplayModel model)
        {
            var resource = model.m_resource;
            // The default thumbnail is built first so it remains the thumbnail when the metadata
            // names none.
            var thumbnail = BitmapSourceUtility.CreateFromByteArray(model.DefaultThumbnailSource(resource.ResourceId));

            // Use the scope token to block doc switching until the work is complete
            using (var scopeToken = model.StartWorking())
            {
                string errorMessage;
                string supportLink;

                // Streaming needs Windows 7 or later and media caching enabled; otherwise a local
                // path is required.
                bool canStreamAudio = EnvironmentUtility.IsWindows7OrLater()
                        && model.IsMediaCachingEnabled;

                if (model.CanLoadResource())
                {
                    var metadata = model.m_metadata;
                    // if thumbnail name is empty, it will attempt to use default

                    var thumbnailName = metadata.ThumbnailName;
                    var streamingPath = metadata.GetAppropriateAudioPath(false);
                    // A local path is requested only when not streaming, so mediaPath is always
                    // null on the streaming route.
                    string mediaPath = canStreamAudio ? null : GetMediaPathBasedOnCache(resource, streamingPath, model.IsMediaCachingEnabled);

                    int height = (metadata.Height);
                    int width = (metadata.Width);

                    // Stops early when there is no local path and streaming is off or has no path.
                    // When streaming with a path, mediaPath is null and loading continues.
                    if (StringUtility.IsNullOrEmpty(mediaPath))
                    {
                        if (StringUtility.IsNullOrEmpty(streamingPath) || !canStreamAudio)
                        {
                            Log.Error(
                                "No appropriate path found in resource [{0}] for audio [{1}]. It's possible user is working offline.",
                                resource.ResourceId, metadata.Name);
                            model.ErrorMessage = OurResources.MediaCouldNotBeLoaded;
                            model.SupportLink = OurResources.MediaPlayerSupportLink;
                            yield break;
                        }
                    }

                    // Opening the baggage stream, loading the thumbnail and gathering related
                    // items run off the UI thread.
                    yield return AsyncActions.SwitchToThreadPool;

                    Stream mediaStream = canStreamAudio ? resource.OpenBaggage(streamingPath) : null;
                    Func<double> mediaDownloadPercentageProvider = null;
                    // Use a streamed media only if it could be opened and is valid.
                    if (mediaStream != null)
                    {
                        // A zero-length stream counts as a failure. The stream is disposed, and
                        // the work returns to the sync context before it sets the model's error
                        // properties.
                        if (mediaStream.Length == 0)
                        {
                            DisposableUtility.Dispose(ref mediaStream);
                            yield return AsyncActions.SwitchToSyncContext;

                            Log.Info("Empty stream returned for audio [{0}] in resource [{1}]", metadata.Name, resource.ResourceId);
                            model.ErrorMessage = OurResources.MediaCouldNotBeLoaded;
                            model.SupportLink = OurResources.MediaPlayerSupportLink;
                            yield break;
                        }
                        // The player view calls this later to report how much of the streamed
                        // baggage is cached.
                        mediaDownloadPercentageProvider = delegate { return resource.GetBaggageCachedPercentage(streamingPath); };
                    }
                    // Cancellation points between the slower steps.
                    yield return AsyncActions.AllowCancel;

                    if (!StringUtility.IsNullOrEmpty(thumbnailName))
                    {
                        thumbnail = ResourceRichTextUtility.LoadImage(resource, thumbnailName);
                    }
                    yield return AsyncActions.AllowCancel;

                    AsyncWorkItem<ReadOnlyCollection<RelatedMediaItemModel>> relateditemRetrieval;
                    // Runs the related-media generation as nested work and waits for its result
                    // before continuing.
                    yield return AsyncActions.Execute(MediaItemDisplayModel.GenerateRelatedMediaModels(model), out relateditemRetrieval);
                    var relatedItem = relateditemRetrieval.Result;

                    // Everything below touches the model or creates the view, so it runs on the
                    // sync context.
                    yield return AsyncActions.SwitchToSyncContext;

                    model.m_mediaPath = mediaPath;


                    // When continuing playback the audio starts at 0; otherwise it resumes from
                    // the saved MediaPosition in milliseconds. Within the last half second it
                    // restarts at 0. For example, with a length of 120 s and a saved 119.7 s,
                    // 119.7 ≥ 119.5, so it starts at 0.
                    long startingPosition = model.ResourceDisplay.IsContinuingPlayback ? 0 : TimeSpan.FromMilliseconds(model.MediaPosition).Ticks;
                    long endPosition = TimeSpan.FromSeconds(metadata.VideoLength).Ticks;
                    if (startingPosition >= endPosition - TimeSpan.FromSeconds(0.5).Ticks)//they are about to start playing from the very very end, start them over again
                    {
                        startingPosition = 0;
                    }

                    if (canStreamAudio)//we are going to try streaming the media
                    {
                        // OpenBaggage returned no stream.
                        if (mediaStream == null)
                        {
                            Log.Error("No stream returned for audio [{0}] in resource [{1}]", metadata.Name, resource.ResourceId);
                            model.ErrorMessage = OurResources.MediaCouldNotBeLoaded;
                            model.SupportLink = OurResources.MediaPlayerSupportLink;
                            yield break;
                        }
                        model.PlayerView = new AudioVideoPlayerView(mediaStream, thumbnail, height, width, startingPosition, endPosition, mediaDownloadPercentageProvider);
                    }
                    else
                    {
                        //we later expect this media to be cached and accessable on disk, so set the path accordingly
                        model.PlayerView = new AudioVideoPlayerView(mediaPath, thumbnail, height, width, startingPosition, endPosition, null);
                    }
                    // Playback starts on its own only when continuing, and the rate is restored
                    // from the stored reading rate.
                    model.PlayerView.AutoStartPlayback = model.ResourceDisplay.IsContinuingPlayback;
                    model.PlayerView.PlaybackRate = model.ResourceDisplay.GetAudioBookReadingRate();

                    // Rate changes are written back through PlayerView_PropertyChanged;
                    // UnloadMedia removes this handler.
                    model.PlayerView.PropertyChanged += model.PlayerView_PropertyChanged;
                    model.IsMediaLoaded = true;
                    model.m_bAttemptedAudioLoad = true;

                    model.RelatedItems = relatedItem;

                    // Reset so later loads resume from the saved position and do not start on
                    // their own.
                    model.ResourceDisplay.IsContinuingPlayback = false;

                    // A successful load clears any earlier error.
                    errorMessage = "";
                    supportLink = "";
                }
                else
                {
                    errorMessage = OurResources.MediaCouldNotBeLoaded;
                    supportLink = OurResources.MediaPlayerSupportLink;
                }

                // Early yield breaks skip these assignments because they set the error properties
                // themselves.
                model.ErrorMessage = errorMessage;
                model.SupportLink = supportLink;
            }
        }

        public override bool CanZoomActualSize()
        {
            return false;
        }

        // return the video's thumbnail or if none the default thumbnail image
        public override BitmapSource GetDisplayImage(Size displaySize)
        {
            // Makes the same thumbnail choice as LoadWork, but on the caller's thread.
            string thumbnailName = m_metadata.ThumbnailName;
            if (!StringUtility.IsNullOrEmpty(thumbnailName))
            {
                return ResourceRichTextUtility.LoadImage(m_resource, thumbnailName);
            }
            return BitmapSourceUtility.CreateFromByteArray(DefaultThumbnailSource(m_resource.ResourceId));
        }

        protected override double GetNaturalHeightCore()
        {
            // For example, a metadata height of 200 gives a natural height of 250.
            return MetadataHeight + c_standardAudioControlHeight;
        }

        protected override double GetNaturalWidthCore()
        {
            return MetadataWidth;
        }

        /// <summary>
        /// Media is unloaded only on explicit disposal; the base Dispose runs even if UnloadMedia
        /// throws.
        /// </summary>
        protected override void Dispose(bool bDisposing)
        {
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

        #region Private Methods

        /// <summary>
        /// Saves player rate changes on ResourceDisplay, and LoadWork reads them back through
        /// GetAudioBookReadingRate on the next load.
        /// </summary>
        private void PlayerView_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == AudioVideoPlayerView.PlaybackRateProperty)
            {
                ResourceDisplay.SetAudioBookReadingRate(PlayerView.PlaybackRate);
            }
        }

        #endregion
    }
}
