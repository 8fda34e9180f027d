/*
 * Checks VisualBookmarkViewModel through a minimal subclass, recording each CollectionChanged
 * action. An auto bookmark that is saved must become a user bookmark with the user color and stay
 * the only entry, and removing it empties the list.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Sytato.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	public sealed class VisualBookmarkTests
	{
		[Fact]
		public void SavedAutoBookmarkBecomesAUserBookmarkAndCanBeRemoved()
		{
			var model = new Model();
			var actions = new List<NotifyCollectionChangedAction>();
			model.CollectionChanged += (s, e) => actions.Add(e.Action);
			VisualBookmark bookmark = model.Add(BookmarkKind.Auto);
			Assert.True(bookmark.IsAuto);
			Assert.Equal(model.AutoBookmarkColor, bookmark.Color);

			model.SaveUserBookmark(bookmark);

			Assert.Equal(BookmarkKind.User, bookmark.Kind);
			Assert.False(bookmark.IsAuto);
			Assert.Equal(model.UserBookmarkColor, bookmark.Color);
			Assert.Same(bookmark, model.Bookmarks.Single());
			model.RemoveUserBookmark(bookmark);
			Assert.Empty(model.Bookmarks);
			// The scroll bar's markers follow adds and removes (a save is a remove, then an add).
			Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Remove, NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Remove }, actions.ToArray());
		}

		sealed class Model : VisualBookmarkViewModel
		{
			public Model() : base("display") { }
			/// <summary>
			/// Each bookmark is added under the name "mark" with a position built from null.
			/// </summary>
			public VisualBookmark Add(BookmarkKind kind) => AddBookmark("mark", new VisualBookmarkPosition(null), kind);
			/// <summary>
			/// The stubs report no current position and a relative position of -1, and navigation
			/// and preview do nothing.
			/// </summary>
			public override VisualBookmarkPosition CurrentPosition => null;
			public override double GetBookmarkRelativePosition(VisualBookmark bookmark) => -1;
			public override void NavigateToBookmarkPosition(VisualBookmark bookmark) { }
			public override void ShowBookmarkPreview(VisualBookmark bookmark, Point screenPoint) { }
		}
	}
}
