/*
 * Checks that a Bible reference guide key survives being saved to a string and read back. It also
 * checks the guide store, which runs over a local file database in a fresh temporary folder: it
 * saves a guide under a template and key, finds it by exact key or by an overlapping reference,
 * and lists saved user templates apart from system ones while raising a change event. Each store
 * test creates and deletes its own folder, so no data is shared between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.GuideTransactions;
using Sytato.Utility;
using Sytato.Utility.Data;
using Xunit;
using GuideKey = Sytato.DigitalLibrary.Guides.GuideKey;
using GuideKeyKind = Sytato.DigitalLibrary.Guides.GuideKeyKind;
using BibleReferenceGuideKey = Sytato.DigitalLibrary.Guides.BibleReferenceGuideKey;
using GuideTemplateData = Sytato.DigitalLibrary.Guides.GuideTemplateData;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// Guide keys: saved to a string and read back, and kept by 018's guide store (GuideTransactions.GuideManager),
	/// which the guide library opens and saves guides through.
	/// </summary>
	public class GuideKeyTests
	{
		static BibleReferenceGuideKey KeyFor(string reference)
		{
			// The cast throws for any string that does not load as a Bible reference.
			return BibleReferenceGuideKey.Create((BibleReference) DataTypeManager.Instance.LoadReference(reference));
		}

		[Fact]
		public void BibleReferenceKeySavesItsKindFirstAndReadsBack()
		{
			BibleReferenceGuideKey key = BibleReferenceGuideKey.Create((BibleReference) DataTypeManager.Instance.LoadReference("bible.64.3.16"), "For God so loved");

			string saved = key.SaveToString();
			var dictionary = new ParametersDictionary(saved);

			// The empty name in the parameters dictionary holds the key's kind, which tells a
			// reader which kind of key to load.
			Assert.Equal("BibleReference", dictionary[""]);
			BibleReferenceGuideKey read = BibleReferenceGuideKey.LoadFromDictionary(dictionary);
			Assert.Equal(key, read);
			Assert.Equal(GuideKeyKind.BibleReference, read.Kind);
			Assert.Equal("For God so loved", read.PericopeTitle);
			// A null dictionary is refused with ArgumentNullException rather than read as an empty
			// key.
			Assert.Throws<ArgumentNullException>(() => BibleReferenceGuideKey.LoadFromDictionary(null));
		}

		[Fact]
		public void GuideManagerKeepsAGuideOfThisAssemblysKeyAndFindsItByKeyAndByIntersection()
		{
			string folder = Path.Combine(Path.GetTempPath(), "guides021-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				using (var manager = new GuideManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folder)))
				{
					// The key goes to the store in the store's form (the same saved string).
					manager.SaveGuide(new GuideDocumentData("g1", KeyFor("bible.64.3.16"), "PassageGuide", "<guide />"));

					// A lookup needs both the template name and the key to match, so a different
					// verse or a different template gives null.
					Assert.Equal("g1", manager.GetFirstGuideByTemplateAndKey("PassageGuide", KeyFor("bible.64.3.16"), null).GuideId);
					Assert.Null(manager.GetFirstGuideByTemplateAndKey("PassageGuide", KeyFor("bible.64.3.17"), null));
					Assert.Null(manager.GetFirstGuideByTemplateAndKey("ExegeticalGuide", KeyFor("bible.64.3.16"), null));

					// The chapter key bible.64.3 overlaps the saved verse key bible.64.3.16, so
					// the guide is found by intersection even though the keys are not equal.
					var links = manager.GetIntersectingGuideLinks(new Sytato.DigitalLibrary.GuideTransactions.GuideKey[] { KeyFor("bible.64.3") });
					Assert.Equal(new[] { "g1" }, links.Select(l => l.GuideId).ToArray());
				}
			}
			finally
			{
				// The recursive delete runs after the manager is disposed and removes the database
				// files the store created.
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void GuideManagerListsAndReportsUserTemplatesOnly()
		{
			string folder = Path.Combine(Path.GetTempPath(), "guides021-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				using (var manager = new GuideManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folder)))
				{
					var changes = new List<GuideTemplateChangedEventArgs>();
					// The handler is attached before SaveTemplate, so the Created event raised by
					// that save is recorded.
					manager.UserTemplateChanged += (sender, e) => changes.Add(e);

					manager.SaveTemplate(new GuideTemplateData("MyGuide", false, "<guide-template name=\"MyGuide\" kind=\"BibleReference\" title=\"Mine\"><sections /></guide-template>"));

					var user = manager.GetUserTemplates().Select(t => (GuideTemplateData) t).Single();
					Assert.Equal("MyGuide", user.Name);
					Assert.Equal("Mine", user.GetTitle());
					Assert.Equal(Sytato.DigitalLibrary.GuideTransactions.GuideTemplateChangedOperation.Created, changes.Single().Operation);
					// System templates still show up in GetAllTemplates, even though
					// GetUserTemplates returned only the one saved here.
					Assert.Contains(manager.GetAllTemplates(), t => t.IsSystem);
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
