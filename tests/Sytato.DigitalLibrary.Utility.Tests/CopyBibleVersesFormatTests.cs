/*
 * Checks that Parse splits a copy-verses format specification into its header, per-verse and
 * footer sections and its %-prefixed settings. It also checks that a new style's title is held to
 * the sync item's limit and that RenderRichText refuses null arguments. Each test calls Parse or
 * CreateStyle first and then only reads or renders the result.
 */
using System;
using Sytato.DigitalLibrary.Utility.BibleVerseText;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	public sealed class CopyBibleVersesFormatTests
	{
		[Fact]
		public void ParseSplitsTheSectionsAndKeepsTheFootersLeadingSpace()
		{
			// "%NoFootnotes" is a bare flag, while "%HeaderStyle = Bold" carries a value. The text
			// after "=Footer" is " F  ": its trailing spaces are dropped but its leading space
			// stays, whereas the header's " H " comes back as "H".
			var format = CopyBibleVersesFormat.Parse("%NoFootnotes %HeaderStyle = Bold =Header H =ForEachVerse {text} =Footer F  ");

			Assert.Equal("H", format.Header);
			Assert.Equal("{text}", format.ForEachVerse);
			Assert.Equal(" F", format.Footer);
			Assert.True(format.Settings.NoFootnotes);
			Assert.False(format.Settings.NoCitation);
			Assert.Equal("Bold", format.Settings.HeaderStyle);
		}

		/// <summary>
		/// A section that is absent parses to an empty string. In the second case the footer's CR
		/// LF and trailing space are stripped down to "B". In every case FormatSpecification keeps
		/// the input unchanged.
		/// </summary>
		[Theory]
		[InlineData("=ForEachVerse {text}", "", "{text}", "")]
		[InlineData("=Header A =Footer\r\nB \r\n", "A", "", "B")]
		public void SectionsAreOptional(string spec, string header, string forEachVerse, string footer)
		{
			var format = CopyBibleVersesFormat.Parse(spec);

			Assert.Equal(header, format.Header);
			Assert.Equal(forEachVerse, format.ForEachVerse);
			Assert.Equal(footer, format.Footer);
			Assert.Equal(spec, format.FormatSpecification);
		}

		// A new style's title is cut to the length its sync item allows, as an edited one's is.
		[Fact]
		public void CreatedStyleTitleIsCutToTheSyncLimit()
		{
			// A fresh folder per run keeps the style store apart from other runs, and the finally
			// block removes it even when the assertion fails.
			string strFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dl-cbvstyles-" + Guid.NewGuid().ToString("N"));
			try
			{
				// A 300-character title is longer than the limit, so the created style's title
				// comes back exactly MaximumTitleLength long.
				using (var manager = new CopyBibleVersesStyleManager(System.IO.Directory.CreateDirectory(strFolder).FullName))
					Assert.Equal(global::Lorvinix.Documents.Contracts.CbvStyles.StyleSyncItem.MaximumTitleLength, manager.CreateStyle(new string('t', 300), "=ForEachVerse {text}").Title.Length);
			}
			finally
			{
				try { System.IO.Directory.Delete(strFolder, true); } catch (System.IO.IOException) { }
			}
		}

		[Fact]
		public void RenderingNeedsAResourceAndReferences()
		{
			var format = CopyBibleVersesFormat.Parse("=ForEachVerse {text}");

			// The resource and the other leading arguments are null, so the call throws before
			// anything is rendered.
			Assert.Throws<ArgumentNullException>(() => format.RenderRichText(null, null, null, new Sytato.DataTypes.DataTypeReference[0], "sbl", null));
		}
	}
}
