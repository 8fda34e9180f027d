/*
 * Wraps a native video player handle, and most members simply forward to it. The constructor
 * creates the handle with a callback. LoadVideo wraps the managed stream in a proxy and passes it
 * along with a MIME type. Dispose only asks the handle to unload and parks it; the handle and
 * stream proxy are released when the player calls back with c_videoShutdown. Every callback state
 * is re-raised as VideoPlayerUpdate.
 */
using System;
using System.IO;
using Sytato.Utility;
using Sytato.Globalization;
using Sytato.Utility.Logging;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary
{
	public sealed class VideoPlayer : IDisposable
	{
		public event EventHandler<GenericEventArgs<int>> VideoPlayerUpdate;

		/// <summary>
		/// Holding the delegate in a field keeps it reachable for as long as the native handle may
		/// call it.
		/// </summary>
		private readonly VideoPlayerCallback m_videoPlayerCallback;
		private SafeVideoPlayerHandle m_player;
		/// <summary>
		/// Holds the handle between Dispose and the shutdown callback, which disposes it.
		/// </summary>
		private SafeVideoPlayerHandle m_unloadingPlayer;
		private ManagedStreamProxy m_streamProxy;

		public VideoPlayer()
		{
			m_videoPlayerCallback = VideoPlayerCallback;
			m_player = SafeVideoPlayerHandle.Create(m_videoPlayerCallback);
		}

		public static bool CanPlayVideos()
		{
			return SafeVideoPlayerHandle.CanPlayVideos();
		}

		public bool LoadVideo(Stream stream, StreamingMediaFormat mediaFormat)
		{
			// The proxy stays alive while the player reads from it; it is disposed only in the
			// shutdown callback.
			m_streamProxy = new ManagedStreamProxy(stream);
			
			return m_player.LoadVideo(m_streamProxy.Handle, ConvertInternetMediaTypeToString(mediaFormat));
		}

		public bool IsPlaying
		{
			get { return m_player.IsPlaying(); }
		}

		/// <summary>
		/// Play - Starts playing at the current position
		/// If ne position was set prior to play, it will not alter position.
		/// </summary>
		public void Play()
		{
			m_player.Play();
		}

		public void Pause()
		{
			m_player.Pause();
		}

		public void Stop()
		{
			m_player.Stop();
		}

		public long Position
		{
			get
			{
		
				long position;
				m_player.CurrentPosition(out position);
				return position;
			}
			set
			{
				m_player.Seek(value);
			}
		}

		public long Duration
		{
			get
			{
				long duration;
				m_player.Duration(out duration);
				return duration;
			}
		}

		public bool SupportsSound
		{
			get
			{
				return m_player.SupportsSound();
			}
		}

		public double Volume
		{
			get
			{
				double volume;
				m_player.CurrentVolume(out volume);
				return volume;
			}
			set
			{
				m_player.SetVolume(value);
			}
		}

		public double Speed
		{
			get
			{
				double rate;
				m_player.CurrentSpeed(out rate);
				return rate;
			}
			set
			{
				m_player.SetSpeed(value);
			}
		}

		//For speeds like 1.5, the player may have to round down to a supported double, such as 1.43829238823 - pass back supported speed here
		public bool SupportsSpeed(double speed, out double actualSpeed)
		{
			return m_player.SupportsSpeed(speed, out actualSpeed);
		}

		public void ResizeWindow(int width, int height)
		{
			m_player.ResizeWindow(width, height);
		}

		public void Dispose()
		{
			Log.Info("Disposing Streaming player");

			if(m_player != null)
			{
				// Clearing m_player makes a second Dispose do nothing. Members that forward to
				// m_player must not be used afterwards.
				m_unloadingPlayer = m_player;
				m_player = null;
				m_unloadingPlayer.UnloadVideo();
			}
		}

		public IntPtr Scene
		{
			get
			{
				return m_player.GetScene();
			}
		}

		//
		// Video State Constants
		//
		public const int c_videoPlayState		= 100;
		public const int c_videoStartup			= 101;
		public const int c_videoShutdown		= 102;
		public const int c_videoMediaEnded		= 103;
		public const int c_videoSpeedChanged	= 104;
		
		#region Private methods

		private void VideoPlayerCallback(int state)
		{
			// Shutdown is the point where the unloaded handle and the stream proxy can be
			// released; other states only raise the event.
			if(state == c_videoShutdown)
			{
				Log.Info("VideoPlayerCallback - VideoPlayer was shutodown. (Disposing it)");
				DisposableUtility.Dispose(ref m_unloadingPlayer);
				DisposableUtility.Dispose(ref m_streamProxy);
			}

			VideoPlayerUpdate.Raise(this, state);
		}

		private string ConvertInternetMediaTypeToString(StreamingMediaFormat mediaFormat)
		{
			if(mediaFormat == StreamingMediaFormat.Mp3)
				return "audio/mpeg";
				
			if(mediaFormat == StreamingMediaFormat.Mp4)
				return "video/mp4";
					
			if(mediaFormat == StreamingMediaFormat.Wmv)
				return "video/x-ms-wmv";
							
			// Any other format maps to an empty MIME type string.
			return "";
		}
		#endregion

		private static readonly Logger Log = LogManager.GetLogger("VideoPlayer-Managed");
	}
}
