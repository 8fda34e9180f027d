/*
 * Checks three things. Lorvinix find results and find states report a found location only when
 * built from two ResourceLocations. A ResourceLocation round-trips through the unmanaged
 * FoundLocation. The two msclr handle types close or dispose what they hold, unless release has
 * handed it out first.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;

namespace Sytato.DigitalLibrary.Lorvinix.Tests
{
	public class FindAndHolderTests
	{
		[Fact]
		public void FindResultHasAFoundLocationOnlyWhenBuiltFromLocations()
		{
			using (var book = new TestBook("LLS:TEST", new[] { "A0" }, new uint[] { 0 }, 10))
			{
				// When built from two locations, the first is the display location and the second
				// the index location: offset 2 and article 4 here, and length 6 for the state.
				// When built from a range, GetDisplayLocation throws.
				var fromRange = new LorvinixResourceFindResult(true, new LorvinixResourceTextRange(book.Resource, 0, 3));
				var fromLocations = new LorvinixResourceFindResult(true, new ResourceLocation(1, 2, 3), new ResourceLocation(4, 5, 6));
				var stateFromRange = new LorvinixResourceFindWorkState("grace", TextDirection.Forward, new LorvinixResourceTextRange(book.Resource, 0, 3));
				var stateFromLocations = new LorvinixResourceFindWorkState("grace", TextDirection.Forward, new ResourceLocation(1, 2, 3), new ResourceLocation(4, 5, 6));

				Assert.False(fromRange.HasFoundLocation());
				Assert.NotNull(fromRange.GetTextRange());
				Assert.Throws<InvalidOperationException>(() => fromRange.GetDisplayLocation());
				Assert.True(fromLocations.HasFoundLocation());
				Assert.Equal(2u, fromLocations.GetDisplayLocation().nOffset);
				Assert.Equal(4u, fromLocations.GetIndexLocation().nArticle);
				Assert.False(stateFromRange.HasFoundLocation());
				Assert.True(stateFromLocations.HasFoundLocation());
				Assert.Equal(6u, stateFromLocations.GetIndexLocation().nLength);
			}
		}

		[Fact]
		public unsafe void FoundLocationReadsBackArticleOffsetAndLength()
		{
			FoundLocation native;
			new ResourceLocation(7, 8, 9).ToUnmanaged(&native);

			var location = new ResourceLocation(&native);

			Assert.Equal((7u, 8u, 9u), (location.nArticle, location.nOffset, location.nLength));
		}

		[Fact]
		public void ReaderHolderKeepsTheSameReaderOnResetAndGivesItUpOnRelease()
		{
			XmlReader first = XmlReader.Create(new StringReader("<a/>"));
			XmlReader second = XmlReader.Create(new StringReader("<b/>"));
			var holder = new msclr.XmlReaderHandle(first);

			// Resetting to the reader already held keeps it open; resetting to another reader
			// closes the previous one.
			holder.reset(first);
			Assert.NotEqual(ReadState.Closed, first.ReadState);

			holder.reset(second);
			Assert.Equal(ReadState.Closed, first.ReadState);

			// release returns the reader and empties the holder, so Dispose leaves the reader open
			// and Get returns null.
			Assert.Same(second, holder.release());
			holder.Dispose();
			Assert.NotEqual(ReadState.Closed, second.ReadState);
			Assert.Null(holder.Get());
		}

		[Fact]
		public void CoreHolderReleaseHandsTheCoreOnWithoutDisposingIt()
		{
			// The book is not in a using block. The last handle's Dispose disposes its core, after
			// which Shim throws ObjectDisposedException.
			var book = new TestBook("LLS:TEST", new[] { "A0" }, new uint[] { 0 }, 10);
			var holder = new msclr.LorvinixResourceCoreHandle(book.Core);

			Assert.Same(book.Core, holder.release());
			holder.Dispose();
			Assert.Equal("LLS:TEST", book.Core.Shim.ResourceId);

			new msclr.LorvinixResourceCoreHandle(book.Core).Dispose();
			Assert.Throws<ObjectDisposedException>(() => book.Core.Shim);
		}
	}
}
