/*
 * Wraps a native video player made with a callback delegate: LoadVideo feeds it a managed stream
 * and a media format, then Play, Pause, Stop, Seek and the volume and speed methods control
 * playback, and UnloadVideo drops the video. CanPlayVideos is static and needs no player instance.
 */
using System;

namespace Sytato.DigitalLibrary
{
	internal sealed class SafeVideoPlayerHandle : Sytato.Utility.SafeHandleZeroIsInvalid
	{
		public SafeVideoPlayerHandle() : this(true) {}
		private SafeVideoPlayerHandle(bool bOwnsHandle) : base(bOwnsHandle) { }


		public static SafeVideoPlayerHandle Create(VideoPlayerCallback videoPlayerCallback)
		{
			return NativeMethods.VideoPlayer_Create(videoPlayerCallback);
		}

		public static bool CanPlayVideos()
		{
			return NativeMethods.VideoPlayer_CanPlayVideos();
		}

		public bool LoadVideo(SafeManagedStreamHandle pStream, string strMediaFormat)
		{
			return NativeMethods.VideoPlayer_LoadVideo(this, pStream, strMediaFormat);
		}

		public void UnloadVideo()
		{
			NativeMethods.VideoPlayer_UnloadVideo(this);
		}

		public void Play()
		{
			NativeMethods.VideoPlayer_Play(this);
		}

		public void Pause()
		{
			NativeMethods.VideoPlayer_Pause(this);
		}

		public void Stop()
		{
			NativeMethods.VideoPlayer_Stop(this);
		}

		public bool IsPlaying()
		{
			return NativeMethods.VideoPlayer_IsPlaying(this);
		}

		/// <summary>
		/// Duration and CurrentPosition return an int status and put the value in the out
		/// parameter.
		/// </summary>
		public int Duration(out long pnPosition)
		{
			return NativeMethods.VideoPlayer_Duration(this, out pnPosition);
		}

		public int CurrentPosition(out long pnPosition)
		{
			return NativeMethods.VideoPlayer_CurrentPosition(this, out pnPosition);
		}

		public void Seek(long seekTo)
		{
			NativeMethods.VideoPlayer_Seek(this, seekTo);
		}

		public bool SupportsSound()
		{
			return NativeMethods.VideoPlayer_SupportsSound(this);
		}

		public int SetVolume(double newVolume)
		{
			return NativeMethods.VideoPlayer_SetVolume(this, newVolume);
		}

		public int CurrentVolume(out double pnVolume)
		{
			return NativeMethods.VideoPlayer_CurrentVolume(this, out pnVolume);
		}

		public int SetSpeed(double newSpeed)
		{
			return NativeMethods.VideoPlayer_SetSpeed(this, newSpeed);
		}

		public int CurrentSpeed(out double pnSpeed)
		{
			return NativeMethods.VideoPlayer_CurrentSpeed(this, out pnSpeed);
		}

		/// <summary>
		/// nSpeed is the requested speed, and pnSpeed receives the speed the native side reports
		/// for that request.
		/// </summary>
		public bool SupportsSpeed(double nSpeed, out double pnSpeed)
		{
			return NativeMethods.VideoPlayer_SupportsSpeed(this, nSpeed, out pnSpeed);
		}

		public int ResizeWindow(long pnWidth, long pnHeight)
		{
			return NativeMethods.VideoPlayer_ResizeWindow(this, pnWidth, pnHeight);
		}

		/// <summary>
		/// Returns a raw pointer, not a handle, so this class does not free it.
		/// </summary>
		public IntPtr GetScene()
		{
			return NativeMethods.VideoPlayer_GetScene(this);
		}

		/// <summary>
		/// Deletes the native player; returning true reports the release as successful.
		/// </summary>
		protected override bool ReleaseHandle()
		{
			NativeMethods.VideoPlayer_Delete(handle);
            return true;
		}
	}
}
