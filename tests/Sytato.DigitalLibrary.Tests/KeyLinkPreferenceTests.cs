/*
 * Checks how KeyLinkManager ranks catalog resources for the Bible data type, using a catalog and a
 * local-file key-link database in a temporary folder made for each test. Records go straight into
 * the catalog, and only those with a Bible reference milestone index qualify. A rule created
 * through CreateOrUpdateRule then reorders the results and raises RulesChanged, and Preferred
 * turns each query into an array of resource ids.
 */
using System;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// The resources preferred for a data type (KeyLinkManager.GetPreferredResourcesForDataType).
	/// </summary>
	public sealed class KeyLinkPreferenceTests : IDisposable
	{
		public KeyLinkPreferenceTests()
		{
			m_strFolder = Path.Combine(Path.GetTempPath(), "dl-keylink-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_strFolder);
		}

		public void Dispose()
		{
			try { Directory.Delete(m_strFolder, true); } catch (IOException) { }
		}

		// The catalog's resources that index the data type come by title; a rule naming one puts it first (and raises
		// RulesChanged); the result limit keeps the first.
		[Fact]
		public void RulesPutTheirResourcesFirst()
		{
			using (var catalog = new LibraryCatalog(Directory.CreateDirectory(Path.Combine(m_strFolder, "catalog")).FullName))
			using (var keyLinks = new KeyLinkManager(Directory.CreateDirectory(Path.Combine(m_strFolder, "keylinks")).FullName,
				ConnectorProviderFactory.CreateLocalFileDatabaseFactory(m_strFolder), null, null, catalog))
			{
				// A record carrying this index string counts as indexing Bible references.
				string strBibleIndex = "Reference;" + CommonDataTypes.Bible.Name + ";0";
				catalog.SubmitRecord(Record("LLS:B", "Beta Bible", strBibleIndex), ResourceAvailability.Available);
				// Alpha is submitted after Beta, so its first place below comes from title order,
				// not submission order.
				catalog.SubmitRecord(Record("LLS:A", "Alpha Bible", strBibleIndex), ResourceAvailability.Available);
				// The commentary has no milestone index and must be left out of the results.
				catalog.SubmitRecord(Record("LLS:C", "Commentary", null), ResourceAvailability.Available);

				Assert.Equal(new[] { "LLS:A", "LLS:B" }, Preferred(keyLinks, null));

				int nChanges = 0;
				keyLinks.RulesChanged += (s, e) => nChanges++;
				// The rule names LLS:B as its resource, and every argument after that is null.
				keyLinks.CreateOrUpdateRule(1, Guid.NewGuid(), "LLS:B", null, null, null, null, null);
				Assert.Equal(1, nChanges);
				Assert.Equal(new[] { "LLS:B", "LLS:A" }, Preferred(keyLinks, null));
				// A limit of 1 keeps only the first-ranked id.
				Assert.Equal(new[] { "LLS:B" }, Preferred(keyLinks, 1));
			}
		}

		/// <summary>
		/// A null limit returns every qualifying resource in ranked order.
		/// </summary>
		private static string[] Preferred(KeyLinkManager keyLinks, int? nLimit)
		{
			return keyLinks.GetPreferredResourcesForDataType(WorkState.None, new KeyLinkPriorityQuery(CommonDataTypes.Bible) { ResultLimit = nLimit })
				.Select(x => x.ResourceId).ToArray();
		}

		/// <summary>
		/// When no index string is given, the record gets an empty milestone list instead of null.
		/// </summary>
		private static LibraryCatalogSubmitRecordInfo Record(string strResourceId, string strTitle, string strMilestoneIndex)
		{
			return new LibraryCatalogSubmitRecordInfo
			{
				ResourceId = strResourceId,
				Title = Sytato.Globalization.SortTitleUtility.CreateSortableTitle(strTitle, new LanguageName("en")),
				AbbreviatedTitle = strTitle,
				Type = "text.monograph.bible",
				MilestoneIndexes = strMilestoneIndex == null ? new ResourceMilestoneIndexInfo[0] : new[] { ResourceMilestoneIndexInfo.LoadFromString(strMilestoneIndex) },
			};
		}

		readonly string m_strFolder;
	}
}
