/*
 * Builds a guide section listing the literary types that library resources of the
 * "zenmevio.literary.typing" type give for the guide's Bible reference, grouped under each
 * resource's catalog title. DoWork opens every such resource on the thread pool and collects all
 * groups into m_listAllGenres. Back on the sync context it calls FindMore, which reveals entries
 * per group in steps of c_nDisplayIncrement and sets CanContinue while any group has more. The
 * displayed groups feed LiteraryTypingGroups and the reference group, while the rich-text export
 * walks the full list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Sytato.Utility;
using Sytato.Utility.ViewModels;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.LiteraryTyping;
using Sytato.RichText;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Threading;
using Sytato.DigitalLibrary.RichText;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public sealed class LiteraryTypingSection : GuideSection
	{
		public LiteraryTypingSection(ResourceManager resourceManager, LibraryCatalog libraryCatalog, ReadOnlyCollection<BibleDataType> bibleDataTypes)
		{
			m_resourceManager = resourceManager;
			m_libraryCatalog = libraryCatalog;
			m_bibleDataTypes = bibleDataTypes;
		}

		public override string Name
		{ get { return "LiteraryTyping"; } }

		public override string Title
		{ get { return OurResources.GuidePanelLiteraryTypingSectionTitle; } }

		public override string Description
		{ get { return OurResources.GuidePanelLiteraryTypingSectionDescription; } }

		public override string SortTitle
		{
			get { return OurResources.GuidePanelLiteraryTypingSectionTitle; }
		}

		public override int Version
		{ get { return c_nVersion; } }

		public ReadOnlyCollection<LiteraryTypingGroup> LiteraryTypingGroups
		{
			get { return m_displayedGenres; }
			// Calls VerifyAccess before storing, which is why FindMoreWork switches back to the
			// sync context before assigning the groups.
			private set { VerifyAccess(); SetPropertyField(LiteraryTypingGroupsProperty, value, ref m_displayedGenres); }
		}

		public static readonly string LiteraryTypingGroupsProperty = ExpressionUtility.GetPropertyName(
			(LiteraryTypingSection s) => s.LiteraryTypingGroups);

		public override IEnumerable<AsyncAction> GetReferenceGroups()
		{
			// LiteraryTypingGroups is read here, so the work first switches to the sync context
			// where the property is set.
			yield return AsyncActions.SwitchToSyncContext;

			// Uses only the displayed groups, so entries not yet revealed by FindMore are left out
			// of the reference group.
			IEnumerable<DataTypeReference> inputDataTypeReferences = LiteraryTypingGroups
				.SelectMany(literaryTypingGroups => literaryTypingGroups.Entries
					.Select(item => item.Reference));

			yield return AsyncActions.Return(ListUtility.CreateReadOnlyCollection(
				new ReferenceGroup(inputDataTypeReferences)));
		}

		public override bool HasRequiredResources(ResourceManager resourceManager, LibraryCatalog libraryCatalog, ResourceLists resourceLists, HashSet<string> availableResourceTypes, IWorkState workState)
		{
			// Shown only when at least one resource of the "zenmevio.literary.typing" type is
			// available; DoWork queries the same type.
			return availableResourceTypes.Contains("zenmevio.literary.typing");
		}

		public override bool SupportsSaveAsPassageList
		{ get { return true; } }

		/// <summary>
		/// Only Bible references and sermon themes are accepted; for sermon themes OnSupportsKey
		/// further requires a Bible-reference theme.
		/// </summary>
		protected override bool OnSupportsKind(GuideKeyKind kind)
		{ return kind == GuideKeyKind.BibleReference || kind == GuideKeyKind.SermonTheme; }

		protected override bool OnSupportsKey(SermonThemeGuideKey key)
		{ return key.IsBibleReferenceTheme; }

		protected override GuideSection OnCopy()
		{
			return new LiteraryTypingSection(m_resourceManager, m_libraryCatalog, m_bibleDataTypes);
		}

		protected override void Clear()
		{
			LiteraryTypingGroups = null;
			m_listAllGenres = null;
			// Resetting the count to zero makes the next FindMore start again at the first eight
			// entries of each group.
			m_nDisplayCount = 0;
		}

		protected override void FindMore()
		{
			// CanContinue stays false while the worker runs and is set again from its result at
			// the end.
			CanContinue = false;
			DispatcherAsyncWorker.Start(Parent.WorkGroup, FindMoreWork(this));
		}

		static IEnumerable<AsyncAction> FindMoreWork(LiteraryTypingSection self)
		{
			using (self.StartWorking())
			{
				List<LiteraryTypingGroup> listAllGenres = self.m_listAllGenres;

				// Each call widens the window by c_nDisplayIncrement and keeps a local copy for
				// the thread-pool step; for a group of 20 entries, calls show 8, 16, then 20, with
				// CanContinue false only after the third, since 20 is not more than 24.
				self.m_nDisplayCount += c_nDisplayIncrement;
				int displayCount = self.m_nDisplayCount;
				yield return AsyncActions.SwitchToThreadPool;

				var seqDisplayedGenres = listAllGenres
					.Select(group => new LiteraryTypingGroup(group.Title, group.Entries.Take(displayCount)))
					.ToList().AsReadOnly();

				bool bCanContinue = listAllGenres.Any(group => group.Entries.Count > displayCount);
				yield return AsyncActions.SwitchToSyncContext;

				self.LiteraryTypingGroups = seqDisplayedGenres;
				self.CanContinue = bCanContinue;
				// HasContent depends on every group found, not on how many entries are displayed.
				self.HasContent = self.m_listAllGenres.Count > 0;
			}
		}

		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			return DoWork(this);
		}

		static IEnumerable<AsyncAction> DoWork(LiteraryTypingSection section)
		{
			using (section.StartWorking())
			{
				ResourceManager resourceManager = section.m_resourceManager;
				GuideKey key = section.Key;
				LibraryCatalog libraryCatalog = section.m_libraryCatalog;

				DataTypeReference originalReference = key.Reference;

				yield return AsyncActions.SwitchToThreadPool;

				// Opens every resource of the type and drops null results, so the loop below sees
				// only opened literary-typing resources.
				var seqLiteraryTypingResource = libraryCatalog.GetResourcesByResourceType(
					"zenmevio.literary.typing", ResourceFieldSet.ResourceId)
					.UntilCanceled()
					.Select(info => resourceManager.OpenResource(info.ResourceId))
					.Cast<LiteraryTypingResource>()
					.WhereNotNull()
					.ToList();
				yield return AsyncActions.AllowCancel;

				var listAllGenres = new List<LiteraryTypingGroup>();

				foreach(LiteraryTypingResource resource in seqLiteraryTypingResource.UntilCanceled())
				{
					// The catalog title labels every group this resource contributes.
					string strTitle = libraryCatalog.GetResourceInfo(resource.ResourceId, new ResourceFieldSet(ResourceField.Title)).Value.Title;
					var directLiteraryTypes = resource.GetLiteraryTypes(originalReference);
					// Types tied directly to the key's reference are used; the data-type fallback
					// runs only when there are none.
					if (directLiteraryTypes.Count != 0)
					{
						listAllGenres.Add(new LiteraryTypingGroup(strTitle, CreateEntries(directLiteraryTypes)));
					}
					else
					{
						// Fallback: for each data type the resource names that the reference can
						// convert to, convert it, gather types for every converted reference, drop
						// duplicate type references and sort by hierarchy. Each data type with
						// results adds its own group, so one resource can add several groups with
						// the same title.
						var seqDataTypes = resource.GetDataTypeNames(originalReference).UntilCanceled()
							.Select(strName => DataTypeManager.Instance.DataTypes[strName])
							.Where(dataType => DataTypeUtility.CanConvertTo(originalReference, dataType));

						foreach (var dataType in seqDataTypes)
						{
							var list = DataTypeUtility.ConvertTo(originalReference, dataType);

							var seqGenres = list.SelectMany(r => resource.GetLiteraryTypes(r))
								.DistinctBy(t => t.Reference)
								.OrderBy(t => t, LiteraryType.HierarchyComparer);

							if (seqGenres.Any())
								listAllGenres.Add(new LiteraryTypingGroup(strTitle, CreateEntries(seqGenres)));
						}
					}
				}

				yield return AsyncActions.SwitchToSyncContext;

				// Stored on the sync context, then FindMore reveals the first eight entries of
				// each group.
				section.m_listAllGenres = listAllGenres;

				section.FindMore();
			}
		}

		protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
		{
			List<RichTextElement> listRichTextElements = new List<RichTextElement>(GuideSectionExportUtility
				.CreateSectionHeading(Title, Subtitle));

			// Exports every entry in m_listAllGenres, not just the displayed window.
			foreach(var group in m_listAllGenres)
			{
				using(RichTextUtility.AddScopedElement(listRichTextElements, new RichTextParagraph()))
				{
					listRichTextElements.Add( new RichTextRun { Text = group.Title });
				}

				foreach(var entry in group.Entries)
				{
					// Indent grows by 32 per level, so a level-2 entry gets a left padding of 64.
					using(RichTextUtility.AddScopedElement(listRichTextElements, new RichTextParagraph
						{ Padding = new RichTextFrameThickness(entry.Level * 32, 0, 0, 0)}))
					{
						using(RichTextUtility.AddScopedElement(listRichTextElements, new RichTextResourceLink
							{ Reference = entry.Reference}))
						{
							listRichTextElements.Add(new RichTextRun { Text = entry.DisplayReference } );
						}

						listRichTextElements.Add(new RichTextTab());
						listRichTextElements.Add(new RichTextRun { Text = entry.DisplayGenre } );
					}
				}
			}

			return listRichTextElements;
		}

		private static IEnumerable<LiteraryTypingEntry> CreateEntries(IEnumerable<LiteraryType> seqTypes)
		{	return seqTypes.Select(t => new LiteraryTypingEntry(t)); }

		const int c_nVersion = 1;

		readonly ResourceManager m_resourceManager;
		readonly LibraryCatalog m_libraryCatalog;
		readonly ReadOnlyCollection<BibleDataType> m_bibleDataTypes;
		List<LiteraryTypingGroup> m_listAllGenres;
		ReadOnlyCollection<LiteraryTypingGroup> m_displayedGenres;
		int m_nDisplayCount;

		const int c_nDisplayIncrement = 8;
	}
}
