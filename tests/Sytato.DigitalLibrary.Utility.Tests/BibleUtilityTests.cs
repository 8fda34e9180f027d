/*
 * Each call builds a fresh VersifiedResourceManager and ResourceLists over the single catalog. The
 * catalog's one Bible declares the reference superset bible.1.3-1.4, which decides which
 * references it holds. The catalog is disposed before the folder is deleted.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Resources;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	// Choosing the Bible to copy or compare references from: the catalog holds one Bible versified for "bible" whose
	// text covers Genesis 3-4.
	public sealed class BibleUtilityTests : IDisposable
	{
		public BibleUtilityTests()
		{
			m_strFolder = Path.Combine(Path.GetTempPath(), "dl-bibleutility-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_strFolder);
			m_catalog = new LibraryCatalog(Path.Combine(m_strFolder, "catalog"));
			m_catalog.SubmitRecord(new LibraryCatalogSubmitRecordInfo { ResourceId = "LLS:TESTBIBLE", Type = "text.monograph.bible",
				Title = SortTitleUtility.CreateSortableTitle("Bible", new LanguageName("en")), AbbreviatedTitle = "Bible",
				MilestoneIndexes = new[] { ResourceMilestoneIndexInfo.LoadFromString("Reference;bible;1") },
				ReferenceSupersets = new[] { DataTypeManager.Instance.LoadReference("bible.1.3-1.4") } }, ResourceAvailability.Available);
		}

		public void Dispose()
		{
			m_catalog.Dispose();
			try { Directory.Delete(m_strFolder, true); } catch (IOException) { }
		}

		// The given Bible is kept when it holds the references; without one, the first Bible holding them is chosen;
		// references no Bible holds leave both answers null.
		[Theory]
		[InlineData("LLS:TESTBIBLE", "bible.1.3.16", "LLS:TESTBIBLE")]
		[InlineData(null, "bible.1.4.1", "LLS:TESTBIBLE")]
		[InlineData("LLS:TESTBIBLE", "bible.2.1.1", null)]
		public void TheBibleHoldingTheReferencesIsChosen(string strGiven, string strReference, string strExpected)
		{
			string strBible;
			ReadOnlyCollection<BibleReference> references;
			// The loaded reference is cast to BibleReference, which throws if it is of another
			// type. The single reference is passed with the flag set to true.
			BibleUtility.GetBibleAndConvertedReferences(strGiven, new[] { (BibleReference) DataTypeManager.Instance.LoadReference(strReference) }, true,
				m_catalog, new VersifiedResourceManager(m_catalog, null), new ResourceLists(m_catalog), WorkState.None, out strBible, out references);

			Assert.Equal(strExpected, strBible);
			// For bible.2.1.1, which lies outside bible.1.3-1.4, no Bible is chosen and the
			// references are null. Otherwise the references come back unchanged, since the only
			// Bible uses the "bible" versification.
			if (strExpected == null)
				Assert.Null(references);
			else
				Assert.Equal(new[] { strReference }, System.Linq.Enumerable.Select(references, x => x.SaveToString()));
		}

		[Fact]
		public void NoBibleAndNoChoiceIsRefused()
		{
			string strBible;
			ReadOnlyCollection<BibleReference> references;
			// No given Bible, an empty reference array and the flag set to false must together
			// raise ArgumentException.
			Assert.Throws<ArgumentException>(() => BibleUtility.GetBibleAndConvertedReferences(null, new BibleReference[0], false,
				m_catalog, new VersifiedResourceManager(m_catalog, null), new ResourceLists(m_catalog), WorkState.None, out strBible, out references));
		}

		readonly string m_strFolder;
		readonly LibraryCatalog m_catalog;
	}
}
