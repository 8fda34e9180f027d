using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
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

		/// <summary>
		/// Gets the kind of bookmark (a plain bookmark is temporary).
		/// </summary>
		public BookmarkKind Kind { get; internal set; }

		/// <summary>
		/// Gets whether the running application added the bookmark (reading wear).
		/// </summary>
		public bool IsAuto
		{
			get { return Kind == BookmarkKind.Auto; }
		}

		/// <summary>
		/// Gets the colour its marker is drawn in (the view model's colour for its kind when it was added).
		/// </summary>
		public Color32 Color { get; internal set; }

		/// <summary>
		/// Gets how many reading periods the display stayed at an auto bookmark.
		/// </summary>
		public int Elapsed { get; internal set; }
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

		/// <summary>
		/// The delay after which staying at a position counts as one reading period there.
		/// </summary>
		public static readonly TimeSpan ReadingPeriod = TimeSpan.FromSeconds(3);

		/// <summary>
		/// Gets the display's bookmarks.
		/// </summary>
		public ReadOnlyObservableCollection<VisualBookmark> Bookmarks
		{
			get { return m_bookmarksReadOnly ?? (m_bookmarksReadOnly = new ReadOnlyObservableCollection<VisualBookmark>(m_bookmarks)); }
		}

		/// <summary>
		/// Raised when bookmarks are added or removed.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			add { m_bookmarks.CollectionChanged += value; }
			remove { m_bookmarks.CollectionChanged -= value; }
		}

		public Color32 AutoBookmarkColor { get; set; } = Color32.FromArgb(255, 128, 128, 128);

		public Color32 SearchBookmarkColor { get; set; } = Color32.FromArgb(255, 255, 200, 0);

		public Color32 UserBookmarkColor { get; set; } = Color32.FromArgb(255, 0, 102, 204);

		/// <summary>
		/// Starts the reading period again (the display moved): each full period the display then stays at one
		/// position adds one to the auto bookmark there, which is added at the first period.
		/// </summary>
		public void RestartTimer()
		{
			SynchronizationContext context = SynchronizationContext.Current;
			StartTimer(ReadingPeriod, () =>
			{
				if (context != null)
					context.Post(_ => RecordReadingPeriod(), null);
				else
					RecordReadingPeriod();
			});
		}

		/// <summary>
		/// Keeps the bookmark as a user bookmark (drawn in the user colour, no longer worn away).
		/// </summary>
		public void SaveUserBookmark(VisualBookmark bookmark)
		{
			if (bookmark == null || bookmark.Kind == BookmarkKind.User || !m_bookmarks.Remove(bookmark))
				return;
			bookmark.Kind = BookmarkKind.User;
			bookmark.Color = UserBookmarkColor;
			m_bookmarks.Add(bookmark);
		}

		/// <summary>
		/// Removes the bookmark from the display.
		/// </summary>
		public void RemoveUserBookmark(VisualBookmark bookmark)
		{
			if (bookmark != null)
				m_bookmarks.Remove(bookmark);
		}

		/// <summary>
		/// Adds a bookmark of the kind, in the colour of its kind.
		/// </summary>
		protected VisualBookmark AddBookmark(string strTitle, VisualBookmarkPosition position, BookmarkKind kind)
		{
			var bookmark = new VisualBookmark(strTitle, position) { Kind = kind, Color = GetBookmarkColor(kind) };
			m_bookmarks.Add(bookmark);
			return bookmark;
		}

		private Color32 GetBookmarkColor(BookmarkKind kind)
		{
			return kind == BookmarkKind.Search ? SearchBookmarkColor : kind == BookmarkKind.User ? UserBookmarkColor : AutoBookmarkColor;
		}

		private void RecordReadingPeriod()
		{
			VisualBookmarkPosition position = CurrentPosition;
			if (position == null || position.Position == null)
				return;

			// The auto bookmark at the same place (same relative position through the resource) wears on.
			float? fRelative = position.Position.RelativeResourcePosition;
			if (fRelative == null)
				return;
			VisualBookmark bookmark = m_bookmarks.FirstOrDefault(x => x.IsAuto && x.Position.Position != null && x.Position.Position.RelativeResourcePosition == fRelative);
			if (bookmark == null)
				bookmark = AddBookmark(null, position, BookmarkKind.Auto);
			bookmark.Elapsed++;
			RestartTimer();
		}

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
		readonly ObservableCollection<VisualBookmark> m_bookmarks = new ObservableCollection<VisualBookmark>();
		ReadOnlyObservableCollection<VisualBookmark> m_bookmarksReadOnly;
	}
}
