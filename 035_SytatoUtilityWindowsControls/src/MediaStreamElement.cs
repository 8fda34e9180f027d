/*
 * Extends the WPF Media Kit URI element so it can play media from a Stream, and adds previous and
 * next chapter commands over ten equal chapters. The Stream dependency property is pushed to a
 * MediaStreamPlayer on the player's own dispatcher, which closes the old source and opens a
 * DirectShow async stream filter reading the new stream; afterwards the UI dispatcher re-applies
 * LoadedBehavior. Chapter boundaries are computed from MediaDuration and cached until the stream
 * or duration changes. The player disposes the stream it holds when its resources are freed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.IO;
using WPFMediaKit.DirectShow.Controls;
using WPFMediaKit.DirectShow.MediaPlayers;
using WPFMediaKit.Threading;
using System.Linq;

namespace Sytato.Utility.Windows.Controls
{
    [CLSCompliant(false)]
    public sealed class MediaStreamElement : MediaUriElement
    {
        public static readonly DependencyProperty StreamProperty = DependencyPropertyUtility.Register<Stream, MediaStreamElement>(
            "Stream",
            null,
            mse => mse.OnStreamChanged
            );

        public static readonly RoutedCommand PreviousChapterCommand = new RoutedCommand();
        public static readonly RoutedCommand NextChapterCommand = new RoutedCommand();

        private long[] m_chapterPoints;

        public Stream Stream
        {
            get { return (Stream)this.GetValue(StreamProperty); }
            set { SetValue(StreamProperty, value); }
        }

        public MediaStreamElement()
        {
            this.CommandBindings.Add(new CommandBinding(PreviousChapterCommand, OnPreviousChapterCommandExecuted, OnCanExecutePreviousChapterCommand));
            this.CommandBindings.Add(new CommandBinding(NextChapterCommand, OnNextChapterCommandExecuted, OnCanExecuteNextChapterCommand));
        }

        /// <summary>
        /// Pushes any Stream set during initialization, since OnStreamChanged only pushes once
        /// HasInitialized is true.
        /// </summary>
        public override void EndInit()
        {
            PlayerSetStream();
            base.EndInit();
        }

        protected override WPFMediaKit.DirectShow.MediaPlayers.MediaPlayerBase OnRequestMediaPlayer()
        {
            return new MediaStreamPlayer();
        }

        private void OnStreamChanged(Stream oldStream, Stream newStream)
        {
            if (HasInitialized)
                PlayerSetStream();

            // Drops cached chapter points so the new stream's duration rebuilds them on next use.
            m_chapterPoints = null;
        }

        /// <summary>
        /// Reads Stream and VideoRenderer here on the UI thread, where dependency properties must
        /// be read, then sets them on the player through its dispatcher, where MediaStreamPlayer's
        /// setter checks access. It then returns to the UI dispatcher to apply LoadedBehavior, but
        /// only if the element is loaded.
        /// </summary>
        private void PlayerSetStream()
        {
            Stream stream = this.Stream;
            var rendererType = VideoRenderer;

            ((WorkDispatcherObject)this.MediaPlayerBase).Dispatcher.BeginInvoke((Action)(() =>
            {
                MediaUriPlayer.VideoRenderer = rendererType;
                MediaStreamPlayer.Stream = stream;

                DispatcherUtility.BeginInvoke(this.Dispatcher, () =>
                {
                    if (this.IsLoaded)
                        this.ExecuteMediaState(this.LoadedBehavior);
                });
            }));
        }

        private MediaStreamPlayer MediaStreamPlayer { get { return this.MediaPlayerBase as MediaStreamPlayer; } }

        /// <summary>
        /// Moves to the last chapter starting more than 10000000 position units before the current
        /// position, or to the first chapter if none does, so a press shortly after a chapter start
        /// goes back one more. Example with duration 1,000,000,000 (chapters every 100,000,000): at
        /// 205,000,000 the threshold is 195,000,000 and it jumps to 100,000,000; at 105,000,000 the
        /// threshold is 95,000,000 and it jumps to 0.
        /// </summary>
        private void OnPreviousChapterCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (StreamIsValid())
            {
                long[] chapters = GetChapterPoints();
                long previousChapter = chapters[0];
                long position = MediaPosition;
                for (int i = chapters.Length - 1; i >= 0; i--)
                {
                    if (chapters[i] < position - 10000000)
                    {
                        previousChapter = chapters[i];
                        break;
                    }
                }

                MediaPosition = previousChapter;
            }
        }

        private void OnCanExecutePreviousChapterCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // The && keeps GetChapterPoints, which returns null for an invalid stream, from being
            // reached when StreamIsValid is false; enabled only past the first point, 0.
            e.CanExecute = StreamIsValid() && MediaPosition > GetChapterPoints().First();
        }

        /// <summary>
        /// Jumps to the first chapter point strictly after the current position; at or past the
        /// last point nothing moves.
        /// </summary>
        private void OnNextChapterCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (StreamIsValid())
            {
                long[] chapters = GetChapterPoints();
                long position = MediaPosition;
                for (int i = 0; i < chapters.Length; i++)
                {
                    if (chapters[i] > position)
                    {
                        MediaPosition = chapters[i];
                        break;
                    }
                }
            }
        }

        private void OnCanExecuteNextChapterCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // The last point is MediaDuration - 1, so this is disabled only right at the end.
            e.CanExecute = StreamIsValid() && MediaPosition < GetChapterPoints().Last();
        }

        private bool StreamIsValid()
        {
            // A zero MediaDuration counts as invalid, so no chapter math runs on it.
            return this.Stream != null && this.MediaDuration != 0;
        }

        /// <summary>
        /// Builds ten equal chapter starts plus a final point at MediaDuration - 1, reusing the
        /// cache while that final point still matches the current duration. Example: duration 1005
        /// gives chapterDuration 100 by integer division, points 0, 100, ..., 900 and 1004. Returns
        /// null when the stream is not valid.
        /// </summary>
        private long[] GetChapterPoints()
        {
            if (m_chapterPoints != null && m_chapterPoints[m_chapterPoints.Length - 1] == this.MediaDuration - 1)
                return m_chapterPoints;

            if (!StreamIsValid())
                return null;

            const int NumChapters = 10;
            long chapterDuration = this.MediaDuration / NumChapters;
            m_chapterPoints = new long[NumChapters + 1];
            for (int i = 0; i < NumChapters; i++)
                m_chapterPoints[i] = chapterDuration * i;

            m_chapterPoints[NumChapters] = this.MediaDuration - 1;

            return m_chapterPoints;
        }
    }

    /// <summary>
    /// Player that can open a Stream instead of a URI. A stream reaches the filter graph only
    /// through m_pendingStream, which is non-null only during the OpenSource call in the Stream
    /// setter; the overrides below key off it.
    /// </summary>
    [CLSCompliant(false)]
    public class MediaStreamPlayer : MediaUriPlayer
    {
        private Stream m_stream;
        private Stream m_pendingStream;

        public Stream Stream
        {
            get
            {
                this.VerifyAccess();

                return m_stream;
            }

            set
            {
                // Must run on the player's dispatcher thread, which is why MediaStreamElement sets
                // it through that dispatcher.
                this.VerifyAccess();

                // The same reference does nothing; otherwise the current source is closed, the new
                // stream is opened, and only then is it committed to m_stream.
                if (m_stream != value)
                {
                    this.Close();

                    m_pendingStream = value;
                    OpenSource();
                    m_stream = m_pendingStream;
                    m_pendingStream = null;
                }
            }
        }

        /// <summary>
        /// With a pending stream, creates the native async stream filter, loads it with the stream
        /// wrapped as an IStream and adds it to the graph, throwing on any failing HRESULT; without
        /// one the base URI source is used.
        /// </summary>
        protected override DirectShowLib.IBaseFilter CreateAndInsertSourceFilterCore(DirectShowLib.IFilterGraph2 filterGraph)
        {
            if (m_pendingStream == null)
            {
                return base.CreateAndInsertSourceFilterCore(filterGraph);
            }
            else
            {
                NativeMethods.IAsyncStreamFilter asyncStreamFilter;
                NativeMethods.CreateFilter(out asyncStreamFilter);

                int hr = asyncStreamFilter.Load(new ManagedIStream(m_pendingStream), null);
                DirectShowLib.DsError.ThrowExceptionForHR(hr);

                DirectShowLib.IBaseFilter bf = (DirectShowLib.IBaseFilter)asyncStreamFilter;

                hr = filterGraph.AddFilter((DirectShowLib.IBaseFilter)asyncStreamFilter, "ASyncStreamFilter");
                DirectShowLib.DsError.ThrowExceptionForHR(hr);

                return bf;
            }
        }

        /// <summary>
        /// Reports a valid source only while a stream is pending, that is, inside the setter's
        /// OpenSource call.
        /// </summary>
        protected override bool HasValidSource()
        {
            return (this.m_pendingStream != null);
        }

        /// <summary>
        /// Also disposes the current stream, so the player owns any stream it has opened.
        /// </summary>
        protected override void FreeResources()
        {
            base.FreeResources();

            DisposableUtility.Dispose(ref m_stream);
        }
    }
}
