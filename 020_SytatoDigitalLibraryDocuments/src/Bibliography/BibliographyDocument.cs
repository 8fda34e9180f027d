/*
 * Keeps an ordered list of bibliography items as a document and exposes it through a read-only
 * view that is swapped for a new one after every change. Each mutating method attaches or detaches
 * the item PropertyChanged handler, queues removed items that were already stored (not IsNew) in
 * m_pendingDeletes, recomputes the document's references from item notes, and marks the document
 * modified. The follow-up work runs only when SetPropertyField returns true for the new view.
 * LoadCore fills the list, citation format, row id and sync token from BibliographyManager.
 * SaveCore sends the queued deletes, then adds, updates or re-ranks each item in list order, and
 * commits. IndexCore indexes the title and the text runs of every item's notes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility.Threading;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.Bibliography {
    [ObjectiveCVisible]
    public sealed class BibliographyDocument : Document {
        /// <summary>
        /// The factory builds a BibliographyManager for a DocumentManager; the private
        /// BibliographyManager property looks that manager up again by this kind.
        /// </summary>
        public static readonly DocumentKind DocumentKind = new StandardDocumentKind("Bibliography", delegate(DocumentManager dm) { return new BibliographyManager(dm); })
            {
                ObsoleteSyncItemTypes = new[] { "Bibliography" }
            };
        /// <summary>
        /// Property names are taken from lambda expressions, so they follow renames; they are the
        /// keys passed to SetPropertyField and RaisePropertyChanged.
        /// </summary>
        public static readonly string BibliographyItemsProperty = ExpressionUtility.GetPropertyName<BibliographyDocument, ReadOnlyCollection<BibliographyItem>>(x => x.BibliographyItems);
        public static readonly string ItemCountProperty = ExpressionUtility.GetPropertyName<BibliographyDocument, int>(x => x.ItemCount);
        public static string CitationFormatProperty = ExpressionUtility.GetPropertyName<BibliographyDocument, string>(x => x.CitationFormat);
        /// <summary>
        /// Token returned by LoadCore and handed back to StartSaveDocument in SaveCore.
        /// </summary>
        private Lorvinix.Sync.Client.Utility.SyncRevisionToken m_token;
        /// <summary>
        /// Public view of m_bibliographyItems; each change replaces it with a fresh AsReadOnly
        /// wrapper instead of editing it in place.
        /// </summary>
        private ReadOnlyCollection<BibliographyItem> m_collBibliographyItems = ListUtility.CreateReadOnlyCollection<BibliographyItem>();
        private List<BibliographyItem> m_bibliographyItems = new List<BibliographyItem>();
        /// <summary>
        /// Per-item reference lists, rebuilt from scratch by UpdateReferences.
        /// </summary>
        private Dictionary<BibliographyItem, List<DataTypeReference>> m_bibliographyItemReferences;
        private string m_citationFormat;
        /// <summary>
        /// Stored items removed since the last load or save; SaveCore deletes them and clears the
        /// list, and re-inserting an item with the same RowId takes it off the list.
        /// </summary>
        private readonly List<BibliographyItem> m_pendingDeletes;
        private long m_documentRowId;

        public BibliographyDocument(DocumentInfo info)
            : base(info) {
            m_pendingDeletes = new List<BibliographyItem>();
        }

        public ReadOnlyCollection<BibliographyItem> BibliographyItems {
            get {
                VerifyNotDisposed();
                return m_collBibliographyItems;
            }
        }

        public int ItemCount {
            get {
                return m_bibliographyItems.Count;
            }
        }
        
        public string CitationFormat {
            get {
                return m_citationFormat;
            }
            set {
                // SetModified runs even when the assigned value equals the current one.
                SetPropertyField(CitationFormatProperty, value, ref m_citationFormat);
                SetModified();
            }
        }

        public void AddBibliographyItems(IEnumerable<BibliographyItem> bibliographyItems) {
            InsertBibliographyItems(m_bibliographyItems.Count, bibliographyItems);
        }
        
        public void InsertBibliographyItems(int insertIndex, IEnumerable<BibliographyItem> bibliographyItems) {
            // The input is materialized once so that subscribing, inserting and reference
            // collection all see the same items; an index outside 0..Count makes InsertRange
            // throw.
            var items = bibliographyItems.ToList();

            foreach (var bibliographyItem in items) {
                bibliographyItem.PropertyChanged += BibliographyItem_PropertyChanged;
            }
            
            m_bibliographyItems.InsertRange(insertIndex, items);
            if (SetPropertyField(BibliographyItemsProperty, m_bibliographyItems.AsReadOnly(), ref m_collBibliographyItems)) {
                foreach (var bibliographyItem in items) {
                    // Putting a stored item back cancels its queued delete, matched by RowId.
                    if (!bibliographyItem.IsNew) {
                        m_pendingDeletes.RemoveWhere(x => x.RowId == bibliographyItem.RowId);
                    }
                }
                // Only the inserted items' references are added to the existing References, rather
                // than a full rebuild.
                UpdateReferencesForItems(items);
                SetModified();
            }
        }
        
        public void AddBibliographyItem(BibliographyItem bibliographyItem) {
            AddBibliographyItems(bibliographyItem.Enumerate());
        }

        public void InsertBibliographyItem(int nIndex, BibliographyItem bibliographyItem) {
            // An index equal to Count is allowed and appends the item.
            if (nIndex < 0 || nIndex > m_collBibliographyItems.Count) {
                throw new ArgumentOutOfRangeException("nIndex");
            }

            if (bibliographyItem == null) {
                throw new ArgumentNullException("bibliographyItem");
            }

            bibliographyItem.PropertyChanged += BibliographyItem_PropertyChanged;
            m_bibliographyItems.Insert(nIndex, bibliographyItem);

            if (SetPropertyField(BibliographyItemsProperty, m_bibliographyItems.AsReadOnly(), ref m_collBibliographyItems)) {
                if (!bibliographyItem.IsNew) {
                    m_pendingDeletes.RemoveWhere(x => x.RowId == bibliographyItem.RowId);
                }
                UpdateReferencesForItems(bibliographyItem.Enumerate());
                SetModified();
            }
        }

        /// <summary>
        /// The target index applies after removal: with A,B,C,D, moving 0 to 2 removes A to give
        /// B,C,D, then inserts it at 2 to give B,C,A,D. Both indexes must be below Count.
        /// </summary>
        public void MoveBibliographyItemToIndex(int nBibliographyToMove, int nTargetIndex) {
            if (nBibliographyToMove < 0 || nBibliographyToMove >= m_collBibliographyItems.Count) {
                throw new ArgumentOutOfRangeException("nBibliographyToMove");
            }

            if (nTargetIndex < 0 || nTargetIndex >= m_collBibliographyItems.Count) {
                throw new ArgumentOutOfRangeException("nTargetIndex");
            }

            // Moving to the same index returns without notifying or marking modified.
            if (nBibliographyToMove == nTargetIndex) {
                return;
            }

            var item = m_collBibliographyItems[nBibliographyToMove];
            m_bibliographyItems.RemoveAt(nBibliographyToMove);
            m_bibliographyItems.Insert(nTargetIndex, item);
            
            if (SetPropertyField(BibliographyItemsProperty, m_bibliographyItems.AsReadOnly(), ref m_collBibliographyItems)) {
                // References are not recomputed because the set of items is unchanged.
                SetModified();
            }
        }

        public void DeleteBibliographyItem(BibliographyItem bibliographyItem) {
            VerifyNotDisposed();

            // An item not in the list makes Remove return false, so nothing else happens.
            if (m_bibliographyItems.Remove(bibliographyItem) && SetPropertyField(BibliographyItemsProperty, m_bibliographyItems.AsReadOnly(), ref m_collBibliographyItems)) {
                bibliographyItem.PropertyChanged -= BibliographyItem_PropertyChanged;

                // New items were never stored, so they need no delete.
                if (!bibliographyItem.IsNew) {
                    m_pendingDeletes.Add(bibliographyItem);
                }
                // A full rebuild is needed so the removed item's references drop out.
                UpdateReferences();
                SetModified();
            }
        }

        public void ClearBibliography() {
            VerifyNotDisposed();

            foreach (var item in m_bibliographyItems) {
                item.PropertyChanged -= BibliographyItem_PropertyChanged;
                if (!item.IsNew) {
                    m_pendingDeletes.Add(item);
                }
            }
            m_bibliographyItems.Clear();
            // The read-only view is replaced with an empty one and change is notified.
            if (SetPropertyField(BibliographyItemsProperty, m_bibliographyItems.AsReadOnly(), ref m_collBibliographyItems)) {
                UpdateReferences();
                SetModified();
            }
        }

        /// <summary>
        /// Replaces the bibliography items in the document with the supplied bibliography items.
        /// </summary>
        public void ReplaceBibliographyItems(IEnumerable<BibliographyItem> bibliographyItems) {
            // Use row id instead of isNew because this function may be called on a document without loading what
            // is already in storage. 
            EqualityComparer<BibliographyItem> bibliographyItemComparer = new GenericEqualityComparer<BibliographyItem>(
                   (item1, item2) => item1 != null && item2 != null && item1.RowId == item2.RowId,
                   item => item == null ? -1 : (int)item.RowId);
            // Stored items now in the view whose RowId is absent from the incoming stored items
            // are queued for deletion. For example, current RowIds 1, 2, 3 and incoming 2 plus a
            // new item queue 1 and 3. The comparer hashes an item by (int)RowId, and a null item
            // by -1.
            var delete = m_collBibliographyItems.Where(item => !item.IsNew)
                .Except(bibliographyItems.Where(item => !item.IsNew), bibliographyItemComparer)
                .ToList();
            m_pendingDeletes.AddRange(delete);
            // Old items are unsubscribed, new items subscribed, and references recomputed.
            foreach (var item in m_bibliographyItems) {
                item.PropertyChanged -= BibliographyItem_PropertyChanged;
            }
            // The field gets a new list, so the previous list object is left as it was.
            m_bibliographyItems = bibliographyItems.ToList();
            foreach (var item in m_bibliographyItems) {
                item.PropertyChanged += BibliographyItem_PropertyChanged;
            }
            if (SetPropertyField(BibliographyItemsProperty, m_bibliographyItems.AsReadOnly(), ref m_collBibliographyItems)) {
                UpdateReferences();
                SetModified();
            }
        }
        
        protected override void LoadCore(IWorkState state) {
            // Handlers come off the old items first because the load replaces the list, and queued
            // deletes are dropped because storage is being reread.
            foreach (var item in m_bibliographyItems) {
                item.PropertyChanged -= BibliographyItem_PropertyChanged;
            }
            m_pendingDeletes.Clear();

            // The out parameters write m_citationFormat, m_documentRowId and m_bibliographyItems
            // directly during this call.
            Lorvinix.Sync.Client.Utility.SyncRevisionToken token = BibliographyManager.LoadDocument(Info.DocumentId, Title, References, state, out m_citationFormat, out m_documentRowId, out m_bibliographyItems);
            // On cancel the token, subscriptions, view and references are not updated.
            if (state.Canceled) {
                return;
            }

            m_token = token;
            foreach (var item in m_bibliographyItems) {
                item.PropertyChanged += BibliographyItem_PropertyChanged;
            }

            // Items that come back flagged IsEdited mark the document modified while loading.
            if (m_bibliographyItems.Any(n => n.IsEdited)) {
                SetModifiedWhileLoading();
            }

            // The view is assigned directly rather than through SetPropertyField, so the change is
            // announced explicitly afterwards.
            m_collBibliographyItems = m_bibliographyItems.AsReadOnly();
            UpdateReferences();

            RaisePropertyChanged(BibliographyItemsProperty);
        }
        
        protected override void SaveCore() {
            // Disposing the saver ends the save; the writes below take effect at Commit.
            using (var saver = BibliographyManager.StartSaveDocument(m_token, m_documentRowId, Title, References, CitationFormat)) {
                // Deletes are sent before any add or update.
                foreach (var item in m_pendingDeletes) {
                    saver.DeleteBibliographyItem(item);
                }
                // FixRanks yields one rank per item, indexed by its position in the current view
                // order.
                var newBibliographyItemRanks = m_collBibliographyItems.FixRanks(c => c.Rank, BibliographyManager.DefaultRankGap);
                for (int i = 0; i < m_collBibliographyItems.Count; ++i) {
                    var item = m_collBibliographyItems[i];
                    var newItemRank = newBibliographyItemRanks[i];

                    if (item.IsNew) {
                        // The saver returns the new storage row id, which the item keeps so later
                        // saves treat it as stored.
                        item.RowId = saver.AddBibliographyItem(item, newItemRank);
                        item.Rank = newItemRank;
                    }
                    else if (item.IsEdited) {
                        // The returned row id can differ from the item's own, in which case the
                        // item is given the new id.
                        var updatedBibliographyItemRowId = saver.UpdateOrResurrectBibliographyItem(item, newItemRank);
                        if (updatedBibliographyItemRowId != item.RowId) {
                            item.UpdateBibliographyItemId(updatedBibliographyItemRowId);
                        }
                        item.Rank = newItemRank;
                        item.IsEdited = false;
                    } else {
                        // Rank could be changed by other items
                        if (item.Rank != newItemRank) {
                            saver.UpdateItemRankOrResurrectItem(item, newItemRank);
                            item.Rank = newItemRank;
                        }
                    }
                }
                
                saver.Commit();
                // Queued deletes are cleared only after Commit returns, so an exception earlier
                // keeps them for the next save.
                m_pendingDeletes.Clear();
            }
        }

        private BibliographyManager BibliographyManager {
            get {
                return (BibliographyManager)Info.DocumentManager.GetDocumentKindManager(DocumentKind);
            }
        }

        /// <summary>
        /// Word number and minimum distance are passed by ref and shared across the title and all
        /// notes, so positions keep counting across fields. The current culture's language is the
        /// fallback for runs without their own language.
        /// </summary>
        protected override void IndexCore(Indexer indexer, IWorkState state) {
            int nWordNumber = 0;
            int nMinDistance = 1;
            var nBookCulture = Culture.Current.LanguageName;

            using (var documentIndexer = indexer.BeginDocument(Info.DocumentId)) {
                DocumentIndexerUtility.IndexWords(documentIndexer, Title, nBookCulture, "title", ref nWordNumber, ref nMinDistance);

                // UntilCanceled stops the loop once the work state is canceled.
                foreach (var item in m_bibliographyItems.UntilCanceled(state)) {
                    if (item.Notes != null) {
                        foreach (var run in item.Notes.EnumerateRunsWithLanguage()) {
                            DocumentIndexerUtility.IndexWords(documentIndexer, NormalizeText(run.Text),
                                GetRunLanguage(run, nBookCulture), "notes",
                                ref nWordNumber, ref nMinDistance);
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing) {
            try {
                if (disposing) {
                    // Detaching handlers keeps items from calling back into a disposed document;
                    // base.Dispose runs even if this throws.
                    foreach (BibliographyItem item in m_bibliographyItems) {
                        item.PropertyChanged -= BibliographyItem_PropertyChanged;
                    }
                }
            }
            finally {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Null becomes an empty string, and the right single quotation mark becomes an apostrophe,
        /// so "don’t" is indexed as "don't".
        /// </summary>
        private static string NormalizeText (string strText) {
            if (strText == null) {
                return string.Empty;
            }
            return strText.Replace('’', '\'');
        }

        /// <summary>
        /// A run whose language is Neutral is indexed under languageDefault.
        /// </summary>
        private static LanguageName GetRunLanguage(RichTextRun run, LanguageName languageDefault) {
            var language = run.Language.GetValueOrDefault();
            return language != LanguageName.Neutral ? language : languageDefault;
        }

        /// <summary>
        /// Existing References are kept and merged with the given items' note references,
        /// duplicates removed; m_bibliographyItemReferences is not touched.
        /// </summary>
        private void UpdateReferencesForItems(IEnumerable<BibliographyItem> bibliographyItems) {
            var allReferences = new List<DataTypeReference>(References);
            allReferences.AddRange(bibliographyItems.SelectMany(item => item.Notes.EmptyIfNull().OfType<RichTextReference>().Select(r => r.Reference)));

            SetReferences(allReferences.Distinct());
        }

        /// <summary>
        /// Rebuilds the per-item map from every item's notes, drops null references, and sets the
        /// document references to their distinct union, replacing what was there.
        /// </summary>
        private void UpdateReferences() {
            m_bibliographyItemReferences = new Dictionary<BibliographyItem, List<DataTypeReference>>();
            foreach (var item in m_bibliographyItems) {
                var refs = new List<DataTypeReference>();
                refs.AddRange(item.Notes.EmptyIfNull().OfType<RichTextReference>().Select(r => r.Reference));

                m_bibliographyItemReferences[item] = refs.WhereNotNull().ToList();
            }

            SetReferences(m_bibliographyItemReferences.Values.SelectMany(l => l).Distinct());
        }

        private void BibliographyItem_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Only a Notes change can alter references, so only that triggers the rebuild; any
            // property change marks the document modified.
            if (e.PropertyName.Equals(BibliographyItem.NotesProperty)) {
                UpdateReferences();
            }
            SetModified();
        }
    }
}
