using System;
using System.Threading;
using System.Windows;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A place marked on a resource display's scroll bar.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class VisualBookmark
	{
		public VisualBookmark(string strTitle, VisualBookmarkPosition position)
		{
			Title = strTitle;
			Position = position;
		}

		public string Title { get; }

		public VisualBookmarkPosition Position { get; }
	}

	/// <summary>
	/// The position a visual bookmark marks.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class VisualBookmarkPosition
	{
		public VisualBookmarkPosition(ResourcePosition position)
		{
			Position = position;
		}

		public ResourcePosition Position { get; }
	}

	/// <summary>
	/// The model behind the visual bookmarks of one display: where the display is, where a bookmark
	/// lies relative to the whole resource, and going to or previewing a bookmark. Displays supply
	/// those (e.g. <see cref="StandardResourceDisplayVisualBookmarkViewModel"/>).
	/// </summary>
	public abstract class VisualBookmarkViewModel : IDisposable
	{
		protected VisualBookmarkViewModel(string strKey)
		{
			Key = strKey;
		}

		/// <summary>
		/// Identifies the display whose bookmarks these are.
		/// </summary>
		public string Key { get; }

		public abstract VisualBookmarkPosition CurrentPosition { get; }

		/// <summary>
		/// Gets where the bookmark lies, 0 to 1 through the resource, or -1 if unknown.
		/// </summary>
		public abstract double GetBookmarkRelativePosition(VisualBookmark bookmark);

		public abstract void NavigateToBookmarkPosition(VisualBookmark bookmark);

		/// <summary>
		/// Shows a preview of the bookmark at the screen point, or with null ends the preview.
		/// </summary>
		public abstract void ShowBookmarkPreview(VisualBookmark bookmark, Point screenPoint);

		/// <summary>
		/// Runs the action once after the delay (e.g. a preview on hover), replacing any pending one.
		/// </summary>
		protected void StartTimer(TimeSpan tsDelay, Action action)
		{
			StopTimer();
			m_timer = new Timer(_ => action(), null, tsDelay, Timeout.InfiniteTimeSpan);
		}

		/// <summary>
		/// Cancels the pending timed action, if any.
		/// </summary>
		protected void StopTimer()
		{
			DisposableUtility.Dispose(ref m_timer);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				StopTimer();
		}

		Timer m_timer;
	}
}
