/*
 * A guide section for Bible-reference and Bible-reference sermon-theme keys that finds library
 * documents citing the key's reference and publishes their IDs. OnStartWork is an async iterator.
 * It first allows cancellation, then reads the parent GuideDocument's key and guide ID. It moves
 * to the thread pool to search the DocumentManager and filter the IDs. It returns to the sync
 * context to store the result and set the section's content flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Sytato.DataTypes.Bible;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.DigitalLibrary.Documents;
using Sytato.DigitalLibrary.Documents.Searching;
using Sytato.DigitalLibrary.GuideTransactions;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public sealed class MyContentSection : GuideSection
	{
		/// <summary>
		/// Name of the IntersectingDocumentIds property, passed to SetPropertyField so that change
		/// notifications carry the right property name.
		/// </summary>
		public static readonly String IntersectingDocumentIdsProperty = ExpressionUtility.GetPropertyName((MyContentSection x) => x.IntersectingDocumentIds);

		readonly DocumentManager m_documentManager;
		ReadOnlyCollection<String> m_collDocumentIds;

		public MyContentSection(DocumentManager documentManager)
		{
			m_documentManager = documentManager;
		}

		public override String Name { get { return "MyContent"; } }
		public override String Title { get { return OurResources.MyContentSectionTitle; } }
		public override String Description { get { return OurResources.MyContentSectionDescription; } }
		public override String SortTitle { get { return "My Content"; } }
		public override int Version { get { return 1; } }

		public override bool CanCopyToClipboard { get { return false; } }

		public ReadOnlyCollection<String> IntersectingDocumentIds
		{
			get { return m_collDocumentIds; }
			// VerifyAccess runs before the field changes, which is why OnStartWork only assigns
			// this property after switching back to the sync context.
			private set { VerifyAccess(); SetPropertyField(IntersectingDocumentIdsProperty, value, ref m_collDocumentIds); }
		}

		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			// Sermon-theme keys pass this check, but OnSupportsKey then narrows them to
			// Bible-reference themes, because OnStartWork casts every key's Reference to
			// BibleReference.
			return (kind == Guides.GuideKeyKind.BibleReference || kind == Guides.GuideKeyKind.SermonTheme);
		}

		protected override bool OnSupportsKey(SermonThemeGuideKey key)
		{
			return key.IsBibleReferenceTheme;
		}

		protected override GuideSection OnCopy()
		{
			// The copy shares the document manager but not m_collDocumentIds, so the copy must run
			// its own work to get results.
			return new MyContentSection(m_documentManager);
		}

		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			yield return AsyncActions.AllowCancel;

			using (StartWorking())
			{
				//
				// Find all documents that intersect the current reference.
				//

				GuideDocument guideDocument = Parent as GuideDocument;
				// When Parent is not a GuideDocument, key stays null, no search runs, and the
				// section ends up with an empty collection.
				GuideKey key = (guideDocument != null) ? guideDocument.Key : null;

				ReadOnlyCollection<String> collDocumentIds = null;
				yield return AsyncActions.SwitchToThreadPool;

				if (key != null)
				{
					string strGuideId = guideDocument.GuideId;

					BibleReference reference = (BibleReference) key.Reference;
					// Only the Documents of the search result's First entry are used; the current
					// work item is passed so the search can see cancellation.
					var documentIds = m_documentManager.SearchForDocumentsWithReference(reference, 1, int.MaxValue, AsyncWorkItem.Current).First.Documents;
					// Keeps every ID that is not guide-indexed, plus guide-indexed IDs whose
					// extracted guide ID differs from this guide's; only this guide's own indexed
					// entry is dropped.
					collDocumentIds = documentIds.Where(id =>
					{
						// Prune ourselves from the list.
						return (!GuideManager.IsGuideIndexedDocumentId(id) || GuideManager.ExtractGuideIdFromIndexedDocumentId(id) != strGuideId);
					}).ToList().AsReadOnly();
				}

				yield return AsyncActions.SwitchToSyncContext;

				//
				// Save results.
				//

				IntersectingDocumentIds = collDocumentIds ?? ListUtility.CreateReadOnlyCollection<String>();
				// The full result arrives in one pass, so there is nothing more to load.
				CanContinue = false;
				HasContent = (IntersectingDocumentIds.Count > 0);
			}
		}

		protected override void Clear()
		{
		}
	}
}
