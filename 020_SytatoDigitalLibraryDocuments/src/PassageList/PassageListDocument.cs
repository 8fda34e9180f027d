/*
 * Keeps an ordered list of passage list items, which are references or headings, and saves it
 * through the PassageListManager that the document manager holds for this kind. Every mutator
 * calls RaiseItemsChanged. That method either raises change notifications and marks the document
 * modified, or, inside a StartChanges scope, records a pending change that is raised once when the
 * scope is disposed. LoadCore replaces the items and rebuilds the practice algorithm's status
 * entries. It keeps saved memorization status for verses still in the list and adds fresh entries
 * for the rest.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Documents;
using Sytato.DigitalLibrary.Documents.PassageList;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents.PassageList
{
    [Sytato.Utility.ObjectiveCVisible]
    public sealed class PassageListDocument : Document
    {
        /// <summary>
        /// The factory creates a PassageListManager, which is the type the PassageListManager
        /// property casts this kind's manager to.
        /// </summary>
        public static readonly DocumentKind DocumentKind = new StandardDocumentKind(
            "PassageList", 
            dm => new PassageListManager(dm), 
            true, 
            true);

        /// <summary>
        /// These are the names passed to SetPropertyField and ScopedPropertyChange below.
        /// </summary>
        public static readonly string PracticeAlgorithmProperty = "PracticeAlgorithm";
        public static readonly string PreviewResourceListProviderProperty = "PreviewResourceListProvider";
        public static readonly string ItemsProperty = "Items";
        public static readonly string ItemCountProperty = "ItemCount";
        public static readonly string PassageCountProperty = "PassageCount";

        private readonly List<PassageListItem> m_listItems;
        private readonly PassageListMemorizationAlgorithm m_practiceAlgorithm;

        /// <summary>
        /// This value is written at save time in place of a null or empty preview provider.
        /// </summary>
        private const string c_defaultProvider = "Composite";

        /// <summary>
        /// This is true between StartChanges and disposal of its scope, while item notifications
        /// are deferred.
        /// </summary>
        private bool m_bChanging;
        /// <summary>
        /// This records that an item change happened while deferred, so one notification is raised
        /// when the scope ends.
        /// </summary>
        private bool m_bItemsChanged;

        private string m_strPreviewResourceListProvider;

        public PassageListDocument(DocumentInfo info)
            : base(info)
        {
            m_listItems = new List<PassageListItem>();
            // This reads Info, which the base constructor has already set.
            m_practiceAlgorithm = new PassageListMemorizationAlgorithm(this.PassageListManager, this);
        }

        public PassageListMemorizationAlgorithm PracticeAlgorithm
        {
            get { return m_practiceAlgorithm; }
        }

        public string PreviewResourceListProvider
        {
            get
            {
                VerifyNotDisposed();
                return m_strPreviewResourceListProvider;
            }
            set
            {
                VerifyNotDisposed();

                // The old value is captured first because SetPropertyField overwrites the field. A
                // change to an equivalent list raises the notification but does not mark the
                // document modified.
                var strOldValue = m_strPreviewResourceListProvider;
                if (SetPropertyField(PreviewResourceListProviderProperty, value, ref m_strPreviewResourceListProvider))
                {
                    if (!PassageListManager.AreEquivalentResourceLists(strOldValue, value))
                        SetModified();
                }
            }
        }

        public ReadOnlyCollection<PassageListItem> Items
        {
            // This wraps the live list, so callers see later changes but cannot mutate it.
            get { return m_listItems.AsReadOnly(); }
        }

        public int ItemCount
        {
            get { return m_listItems.Count; }
        }

        public int PassageCount
        {
            // Headings are excluded. For example, [heading, ref, ref] gives ItemCount 3 and
            // PassageCount 2.
            get { return m_listItems.Count(x => x.Kind == PassageListItemKind.Reference); }
        }

        /// <summary>
        /// Gets an ordered collection of all data types.
        /// </summary>
        public ReadOnlyCollection<DataType> GetDataTypes()
        {
            // Each data type appears once, in the order of its first reference item.
            return m_listItems
                .Where(x => x.Kind == PassageListItemKind.Reference)
                .Select(x => x.Reference.DataType)
                .Distinct()
                .ToList()
                .AsReadOnly();
        }

        public PassageListManager PassageListManager
        {
            get { return (PassageListManager)Info.DocumentManager.GetDocumentKindManager(DocumentKind); }
        }

        /// <summary>
        /// The caller disposes the returned scope to end deferral and raise any pending change.
        /// </summary>
        public Scope StartChanges()
        {
            m_bChanging = true;

            return Scope.Create(
                () =>
                {
                    m_bChanging = false;
                    RaisePendingEvents();
                });
        }

        public void AddItem(PassageListItem item)
        {
            // Appending is an insert at the current count.
            InsertItem(m_listItems.Count, item);
        }

        public void InsertItem(int nIndex, PassageListItem item)
        {
            m_listItems.Insert(nIndex, item);

            RaiseItemsChanged();
        }

        public void AddItems(IEnumerable<PassageListItem> seqItems)
        {
            // A batch add raises a single change.
            m_listItems.AddRange(seqItems);

            RaiseItemsChanged();
        }

        public void RemoveItemAt(int nIndex)
        {
            m_listItems.RemoveAt(nIndex);

            RaiseItemsChanged();
        }

        public void RemoveItemsAt(IEnumerable<int> seqItemsAt)
        {
            var list = seqItemsAt.ToList();
            // The indices are iterated from last to first, so higher positions go before lower
            // ones and earlier removals don't shift indices still to come. For example, removing
            // [1,3] from [a,b,c,d] leaves [a,c].
            if (!list.IsSorted())
                throw new ArgumentException("Indices must be sorted.", "seqItemsAt");

            foreach (var n in list.InReverse())
            {
                m_listItems.RemoveAt(n);
            }

            RaiseItemsChanged();
        }

        public void RemoveAllItems()
        {
            m_listItems.Clear();

            RaiseItemsChanged();
        }

        public void ReorderAllItems(IEnumerable<int> seqIndices)
        {
            // Position n receives the item formerly at seqIndices[n]. The clone is needed because
            // writes overwrite slots still to be read. For example, [a,b,c] with [2,0,1] becomes
            // [c,a,b]. Positions past the last index keep their items.
            var listClone = new List<PassageListItem>(m_listItems);

            var n = 0;
            foreach (var x in seqIndices)
            {
                m_listItems[n++] = listClone[x];
            }

            RaiseItemsChanged();
        }

        public void UndoReorderAllItems(IEnumerable<int> seqIndices)
        {
            // This is the inverse of ReorderAllItems: the item at position n returns to
            // seqIndices[n]. For example, [c,a,b] with [2,0,1] becomes [a,b,c] again.
            var listClone = new List<PassageListItem>(m_listItems);

            var n = 0;
            foreach (var x in seqIndices)
            {
                m_listItems[x] = listClone[n++];
            }

            RaiseItemsChanged();
        }

        public void SetItem(int nIndex, PassageListItem item)
        {
            m_listItems[nIndex] = item;

            RaiseItemsChanged();
        }

        public void ClearImportId()
        {
            SetImportId(null);
        }

        protected override void LoadCore(IWorkState state)
        {
            /* load state */
            m_listItems.Clear();

            // remove all existing entries from practice algorithm status items
            foreach (var x in m_practiceAlgorithm.Items.ToList())
            {
                m_practiceAlgorithm.RemoveItem(x);
            }

            /* load passage list items */

            string strTitle;
            ReadOnlyCollection<PassageListItem> items;
            string strPreviewResourceListProvider;
            PassageListManager.Load(Info.DocumentId, out strTitle, out items, out strPreviewResourceListProvider);

            // A null provider means nothing was stored. The list and practice algorithm stay empty
            // and the title is left unchanged.
            if (strPreviewResourceListProvider == null)
                return; // no passage list found

            /* store passage list items */

            Title = strTitle;
            m_listItems.AddRange(items);

            // The field is set directly, so loading raises no notification and doesn't mark the
            // document modified.
            m_strPreviewResourceListProvider = strPreviewResourceListProvider;
            LoadPracticeAlgorithm(items, state);
        }

        protected override void SaveCore()
        {
            if (IsModified)
            {
                // Nothing is written unless modified. A null or empty provider is stored as the
                // default.
                PassageListManager.Save(
                    Info.DocumentId,
                    Title,
                    m_listItems.ToReadOnlyCollection(),
                    m_strPreviewResourceListProvider.IsNullOrEmpty() ? c_defaultProvider : m_strPreviewResourceListProvider);
            }
        }

        private void LoadPracticeAlgorithm(
            ReadOnlyCollection<PassageListItem> items,
            IWorkState state)
        {
            /* load practice algorithm items */

            // prepare the full memorization list
            var distinctVerses = new HashSet<DataTypeReference>();
            foreach (var x in items
                .Select(x => x.Reference)
                .WhereNotNull()
                .UntilCanceled(state))
            {
                var bible_ref = x as BibleReference;
                // A BibleReference is expanded to each verse from its first to its last. The set
                // removes overlaps, so items covering verses 1–3 and 2–4 yield four entries.
                if (bible_ref != null)
                {
                    // since BibleReferences can represent complex ranges, we add a link for each verse to the list"
                    distinctVerses.AddRange(bible_ref.FirstVerse.EnumerateVerses(bible_ref.LastVerse));
                }
                else
                {
                    distinctVerses.Add(x);
                }
            }

            // use whatever saved information we have for the verses
            var seq = PassageListManager.LoadMemorizationStatus(Info.DocumentId);
            // Saved statuses are kept only for verses still in the list, so statuses for removed
            // passages are dropped.
            m_practiceAlgorithm.AddItems(seq.Where(x => distinctVerses.Contains(x.Item)));

            // trim out the verses we already have information for
            foreach (var x in m_practiceAlgorithm.Items.UntilCanceled(state))
            {
                // Verses that already have a saved status are taken out, so only uncovered verses
                // get new entries.
                distinctVerses.Remove(x.Item);
            }

            // add remaining verses that we don't have information for
            foreach (var x in distinctVerses.UntilCanceled(state))
            {
                // This creates a fresh status for a verse with no saved information.
                m_practiceAlgorithm.AddItem(new PassageListMemorizationStatus(x));
            }
        }

        private void RaiseItemsChanged()
        {
            if (m_bChanging)
            {
                m_bItemsChanged = true;
            }
            else
            {
                // Any item change can alter all three properties, so they are announced together
                // around SetModified.
                using (ScopedPropertyChange(ItemsProperty, ItemCountProperty, PassageCountProperty))
                {
                    SetModified();
                }
            }
        }

        private void RaisePendingEvents()
        {
            if (m_bItemsChanged)
            {
                // m_bChanging is already false here, so this call takes the notifying branch.
                RaiseItemsChanged();

                m_bItemsChanged = false;
            }
        }
    }
}
