using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.PassageList
{
	/// <summary>
	/// Stores each passage list (title, items, preview resource list and the memorization status of its verses) as the
	/// XML content of its row, synced through <see cref="PassageListSyncItemSource"/>.
	/// </summary>
	public sealed class PassageListManager : SimpleDocumentContentManagerBase
	{
		public PassageListManager(DocumentManager documentManager)
			: base(documentManager)
		{
			Initialize(database => new PassageListSyncItemSource(this, database));
		}

		public override DocumentKind DocumentKind
		{
			get { return PassageListDocument.DocumentKind; }
		}

		public override Document CreateDocument(DocumentInfo info)
		{
			return new PassageListDocument(info);
		}

		/// <summary>
		/// A list never saved gives a null title and provider and no items.
		/// </summary>
		public void Load(string strDocumentId, out string strTitle, out ReadOnlyCollection<PassageListItem> items, out string strPreviewResourceListProvider)
		{
			XElement root = LoadRoot(strDocumentId);
			strTitle = (string) root?.Attribute("title");
			strPreviewResourceListProvider = (string) root?.Attribute("provider");
			items = (root?.Element("items")?.Elements()).EmptyIfNull()
				.Select(x => x.Name == "heading" ? PassageListItem.CreateFromHeadingText(x.Value) : PassageListItem.CreateFromReference(DataTypeManager.Instance.LoadReference(x.Value)))
				.ToReadOnlyCollection();
		}

		/// <summary>
		/// Keeps the stored memorization statuses.
		/// </summary>
		public void Save(string strDocumentId, string strTitle, ReadOnlyCollection<PassageListItem> items, string strPreviewResourceListProvider)
		{
			XElement statuses = LoadRoot(strDocumentId)?.Element("memorization");
			var root = new XElement("passage-list", new XAttribute("title", strTitle ?? ""), new XAttribute("provider", strPreviewResourceListProvider),
				new XElement("items", items.Select(x => x.Kind == PassageListItemKind.Heading ? new XElement("heading", x.HeadingText) : new XElement("reference", x.Reference.SaveToString()))),
				statuses);
			UpdateContent(strDocumentId, root.ToString(SaveOptions.DisableFormatting));
		}

		public IEnumerable<PassageListMemorizationStatus> LoadMemorizationStatus(string strDocumentId)
		{
			return (LoadRoot(strDocumentId)?.Element("memorization")?.Elements("verse")).EmptyIfNull()
				.Select(x => new PassageListMemorizationStatus(DataTypeManager.Instance.LoadReference((string) x.Attribute("reference")))
				{
					LearningStatus = (int) x.Attribute("status"),
					ModifiedDate = DateTimeOffset.Parse((string) x.Attribute("modified"), CultureInfo.InvariantCulture),
				})
				.ToList();
		}

		/// <summary>
		/// Replaces the stored statuses of a saved list with these.
		/// </summary>
		public void SaveMemorizationStatus(string strDocumentId, IEnumerable<PassageListMemorizationStatus> statuses)
		{
			XElement root = LoadRoot(strDocumentId);
			if (root == null)
				return;
			root.Element("memorization")?.Remove();
			root.Add(new XElement("memorization", statuses.Select(x => new XElement("verse", new XAttribute("reference", x.Item.SaveToString()),
				new XAttribute("status", x.LearningStatus), new XAttribute("modified", x.ModifiedDate.ToString("o", CultureInfo.InvariantCulture))))));
			UpdateContent(strDocumentId, root.ToString(SaveOptions.DisableFormatting));
		}

		/// <summary>
		/// Whether two preview resource lists (comma-separated providers) name the same providers, ignoring case,
		/// order and spacing.
		/// </summary>
		public bool AreEquivalentResourceLists(string strResourceList1, string strResourceList2)
		{
			return SplitResourceList(strResourceList1).SetEquals(SplitResourceList(strResourceList2));
		}

		static HashSet<string> SplitResourceList(string strResourceList)
		{
			return new HashSet<string>((strResourceList ?? "").Split(',').Select(x => x.Trim()).Where(x => x.Length != 0), StringComparer.OrdinalIgnoreCase);
		}

		XElement LoadRoot(string strDocumentId)
		{
			string strContent = LoadContent(strDocumentId);
			return strContent == null ? null : XElement.Parse(strContent);
		}
	}
}
