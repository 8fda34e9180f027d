/*
 * Holds a word-find puzzle whose state lives in one WordFindData value in m_data; each change
 * replaces m_data with the value a WordFindData method returns, then raises change notifications.
 * OnPropertyChanged turns notifications for the names in s_setPropertiesToSave into SetModified
 * calls, and a word's IsFound change does the same through OnWordPropertyChanged. LoadCore fills
 * m_data, the title and the resource from a sync item read through the WordFindManager, and
 * SaveCore writes them back. DoUpdateWordsFromReferencesWork rebuilds the words on the thread pool
 * and moves their handlers from the old words to the new ones.
 */
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources;
using Sytato.Globalization;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Lorvinix.Documents.Contracts.WordFinds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;

namespace Sytato.DigitalLibrary.Documents.WordFind
{
    [ObjectiveCVisible]
    public sealed class WordFindDocument : Document
    {
        #region DocumentKind

        /// <summary>
        /// The factory lambda builds the WordFindManager that the WordFindManager property later
        /// fetches and casts by this same kind.
        /// </summary>
        public static readonly DocumentKind DocumentKind =
            new StandardDocumentKind("WordFind", dm => new WordFindManager(dm))
            {
                ObsoleteSyncItemTypes = new[] { "WordFind" },
                CommerceId = "{6686B319-4049-4B6C-AF6A-834E6608BC45}",
            };

        #endregion

        #region Constructor

        public WordFindDocument(DocumentInfo info) : base(info)
        {
            // Starting values that stand until LoadCore finds a sync item: Small size, WordList
            // display and four true flags, with the other arguments empty or null.
            m_data = new WordFindData("", null, null, null, null, null, null, null, null, WordFindSize.Small, WordListDisplay.WordList, true, true, true, true);
            m_bWasLoaded = false;
        }

        #endregion

        #region Properties

        #region AllowBackwardsWords

        public bool AllowBackwardsWords
        {
            get
            {
                VerifyNotDisposed();

                return m_data.AllowBackwards;
            }
            set
            {
                VerifyNotDisposed();

                // The change is applied when the value differs from any one of AllowUp, AllowLeft
                // or AllowBackwards. For example, setting true while AllowBackwards is true but
                // AllowUp is false still runs the update.
                if ((value != m_data.AllowUp ||
                     value != m_data.AllowLeft ||
                     value != m_data.AllowBackwards))
                {
                    // With words present, the puzzle is changed and grid, word and passage
                    // notifications follow; WordsProperty and PassageProperty are in the save set,
                    // so the document becomes modified. Without words, only the flag is stored and
                    // nothing is raised, so the document is not marked modified.
                    if (m_data.Words != null)
                    {
                        m_data = m_data.ChangeAllowBackwardsWords(value);

                        RaisePropertyChanged(RandomCharactersProperty, GridCharactersProperty, WordsProperty, PassageProperty);
                    }
                    else
                    {
                        m_data = m_data.SetAllowBackwardsWords(value);
                    }
                }
            }
        }

        #endregion

        #region AllowDiagonalWords

        public bool AllowDiagonalWords
        {
            get
            {
                VerifyNotDisposed();

                return m_data.AllowDiagonals;
            }
            set
            {
                VerifyNotDisposed();

                if (value != m_data.AllowDiagonals)
                {
                    // Same split as AllowBackwardsWords: Change plus notifications when words
                    // exist, a silent Set otherwise.
                    if (m_data.Words != null)
                    {
                        m_data = m_data.ChangeAllowDiagonalWords(value);

                        RaisePropertyChanged(RandomCharactersProperty, GridCharactersProperty, WordsProperty, PassageProperty);
                    }
                    else
                    {
                        m_data = m_data.SetAllowDiagonalWords(value);
                    }
                }
            }
        }

        #endregion

        #region AvailableDisplays

        /// <summary>
        /// The name is read from the lambda, so it matches the property name that callers receive
        /// in change notifications.
        /// </summary>
        public static readonly string AvailableDisplaysProperty = Sytato.Utility.ExpressionUtility.GetPropertyName<WordFindDocument, ReadOnlyCollection<WordListDisplay>>(x => x.AvailableDisplays);

        public ReadOnlyCollection<WordListDisplay> AvailableDisplays
        {
            get
            {
                VerifyNotDisposed();

                return m_data.AvailableDisplays;
            }
        }

        #endregion

        #region AvailableSizes

        public static readonly string AvailableSizesProperty = Sytato.Utility.ExpressionUtility.GetPropertyName<WordFindDocument, ReadOnlyCollection<WordFindSize>>(x => x.AvailableSizes);

        public ReadOnlyCollection<WordFindSize> AvailableSizes
        {
            get
            {
                VerifyNotDisposed();

                return m_data.AvailableSizes;
            }
        }

        #endregion

        #region Culture

        public Culture Culture
        {
            get
            {
                VerifyNotDisposed();

                return m_data.Culture;
            }
        }

        #endregion

        #region Display

        public static readonly string DisplayProperty = Sytato.Utility.ExpressionUtility.GetPropertyName<WordFindDocument, WordListDisplay>(x => x.Display);

        public WordListDisplay Display
        {
            get
            {
                VerifyNotDisposed();

                return m_data.Display;
            }
            set
            {
                VerifyNotDisposed();

                if (value != m_data.Display)
                {
                    m_data = m_data.SetDisplay(value);

                    RaisePropertyChanged(DisplayProperty);
                }
            }
        }

        #endregion

        #region GridCharacters

        public static readonly string GridCharactersProperty = Sytato.Utility.ExpressionUtility.GetPropertyName<WordFindDocument, List<List<char>>>(x => x.GridCharacters);

        public List<List<char>> GridCharacters
        {
            get
            {
                VerifyNotDisposed();

                // A null grid yields a new empty list on each call, so callers never see null, but
                // changes made to that list are not kept.
                return m_data.GridCharacters ?? new List<List<char>>();
            }
        }

        #endregion

        #region WasLoaded

        /// <summary>
        /// This getter does not call VerifyNotDisposed, so it stays readable after Dispose.
        /// </summary>
        public bool WasLoaded
        {
            get
            {
                return m_bWasLoaded;
            }
        }

        #endregion

        #region Passage

        public static readonly string PassageProperty = Sytato.Utility.ExpressionUtility.GetPropertyName<WordFindDocument, string>(x => x.Passage);

        public string Passage
        {
            get
            {
                VerifyNotDisposed();

                return m_data.Passage;
            }
        }

        #endregion

        #region RandomCharacters

        public static readonly string RandomCharactersProperty = Sytato.Utility.ExpressionUtility.GetPropertyName<WordFindDocument, List<char>>(x => x.RandomCharacters);

        public List<char> RandomCharacters
        {
            get
            {
                VerifyNotDisposed();

                // Same fallback as GridCharacters: a fresh empty list when m_data holds none.
                return m_data.RandomCharacters ?? new List<char>();
            }
        }

        #endregion

        #region Resource

        public static readonly string ResourceProperty = Sytato.Utility.ExpressionUtility.GetPropertyName<WordFindDocument, Resource>(x => x.Resource);

        public Resource Resource
        {
            get
            {
                VerifyNotDisposed();

                return m_resource;
            }
        }

        #endregion

        #region Size

        public static readonly string SizeProperty = Sytato.Utility.ExpressionUtility.GetPropertyName<WordFindDocument, WordFindSize>(x => x.Size);

        public WordFindSize Size
        {
            get
            {
                VerifyNotDisposed();

                return m_data.Size;
            }
            set
            {
                VerifyNotDisposed();

                if (value != m_data.Size)
                {
                    // A new size rebuilds the grid, so the grid, random-character and word
                    // notifications are raised with Size; Size and Words are in the save set,
                    // which marks the document modified.
                    m_data = m_data.ChangeSize(value);

                    RaisePropertyChanged(SizeProperty, RandomCharactersProperty, GridCharactersProperty, WordsProperty);
                }
            }
        }

        #endregion

        #region Words

        public static readonly string WordsProperty = Sytato.Utility.ExpressionUtility.GetPropertyName<WordFindDocument, List<Word>>(x => x.Words);

        public List<Word> Words
        {
            get
            {
                VerifyNotDisposed();

                // Unlike the grid getters, this can return null; the setters and Dispose test for
                // that case.
                return m_data.Words;
            }
        }

        #endregion

        private WordFindManager WordFindManager
        {
            get
            {
                // The cast assumes that the manager registered for DocumentKind is the
                // WordFindManager created by the factory above.
                return (WordFindManager)Info.DocumentManager.GetDocumentKindManager(DocumentKind);
            }
        }

        #endregion

        #region Public Methods

        public void RemoveWord(Word word)
        {
            // The handler is detached before removal, so later IsFound changes on the removed word
            // no longer mark this document modified.
            word.PropertyChanged -= OnWordPropertyChanged;

            m_data = m_data.RemoveWord(word);

            // Sizes, grid and word list are all re-read by listeners after the removal.
            // WordsProperty is in the save set, so this also marks the document modified.
            RaisePropertyChanged(AvailableSizesProperty, SizeProperty, RandomCharactersProperty, GridCharactersProperty, WordsProperty);
        }

        public void SetResourceAndCulture(Resource resource, Culture culture)
        {
            // The culture is applied only when the resource changes. Passing the same resource
            // with a new culture leaves the culture as it was.
            if (resource != m_resource)
            {
                m_resource = resource;
                m_data = m_data.SetCulture(culture);

                RaisePropertyChanged(ResourceProperty);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Each yield moves the rest of the work to another context. Handlers are detached on the
        /// sync context, the new data is built on the thread pool from the current data and
        /// resource, and then, back on the sync context, it is stored, its words are hooked up and
        /// notifications are raised. The loops assume m_data.Words is not null.
        /// </summary>
        public static IEnumerable<AsyncAction> DoUpdateWordsFromReferencesWork(WordFindDocument document)
        {
            yield return AsyncActions.SwitchToSyncContext;
            foreach (Word word in document.m_data.Words)
            {
                word.PropertyChanged -= document.OnWordPropertyChanged;
            }

            yield return AsyncActions.SwitchToThreadPool;
            // The current work item is passed in, so the update on the pool thread is tied to this
            // async run.
            WordFindData data = document.m_data.UpdateWordsFromReferences(document.m_resource, AsyncWorkItem.Current);

            yield return AsyncActions.SwitchToSyncContext;
            document.m_data = data;
            foreach (Word word in document.m_data.Words)
            {
                word.PropertyChanged += document.OnWordPropertyChanged;
            }

            // WordsProperty and PassageProperty are in the save set, so the update ends with the
            // document marked modified.
            document.RaisePropertyChanged(AvailableSizesProperty, SizeProperty, RandomCharactersProperty, GridCharactersProperty, WordsProperty, PassageProperty);
        }

        #endregion

        #region Overrides

        protected override void OnPropertyChanged(string strPropertyName)
        {
            // Only resource, display, size, words and passage changes make the document dirty.
            // Grid, random-character and available-size notifications only inform listeners.
            if (s_setPropertiesToSave.Contains(strPropertyName))
                SetModified();

            base.OnPropertyChanged(strPropertyName);
        }

        protected override void OnReferencesChanged()
        {
            // The references are copied into the puzzle data without a notification, so this alone
            // does not mark the document modified.
            m_data = m_data.SetReferences(References);
        }

        protected override void LoadCore(IWorkState state)
        {
            WordFindSyncItem syncItem;
            this.WordFindManager.Load(Info.DocumentId, out syncItem);
            // With no sync item, the constructor defaults stay and WasLoaded remains false.
            if (syncItem != null)
            {
                if (!syncItem.Title.IsNullOrEmpty()) Title = syncItem.Title;
                if (!syncItem.ResourceId.IsNullOrEmpty()) m_resource = Info.DocumentManager.ResourceManager.OpenResource(syncItem.ResourceId);

                m_data = WordFindSerializationUtility.LoadFromSyncItem(syncItem);

                // Work around some old data issues by handling empty data gracefully.
                m_bWasLoaded = m_resource != null &&
                               References.Count != 0 &&
                               m_data.AvailableWords.Count != 0 &&
                               m_data.Passage != null &&
                               m_data.GridCharacters != null &&
                               m_data.GridCharacters.Count != 0 &&
                               m_data.GridCharacters[0].Count != 0;

                if (m_bWasLoaded)
                {
                    // Handlers are attached to the values of AvailableWords, and only when the
                    // load passed the checks above.
                    m_data.AvailableWords.Values.ForEach(word => word.PropertyChanged += OnWordPropertyChanged);
                }
            }
        }

        protected override void SaveCore()
        {
            WordFindSyncItem syncItem;
            WordFindSerializationUtility.SaveToSyncItem(out syncItem, m_data);
            if (syncItem != null)
            {
                // References already set by the serializer are kept; only an empty or null list is
                // filled from the document's References, each saved as a string.
                if (syncItem.References.IsNullOrEmpty())
                {
                    syncItem.References = new ReadOnlyCollection<string>(References.Select(item => item.SaveToString()).ToList());
                }

                syncItem.Title = Title;
                // The title and resource come from the document, not from the puzzle data,
                // overwriting whatever the serializer put there.
                syncItem.ResourceId = (m_resource == null) ? null : m_resource.ResourceId;

                this.WordFindManager.Save(Info.DocumentId, syncItem);
            }
        }

        protected override void IndexCore(Indexer indexer, IWorkState state)
        {
            // Both counters are passed by ref to each indexing call, so the title and the
            // references share running totals.
            int uWordCount = 0;
            int includePercentage = 1;

            // Words are indexed under the current culture's language, not the document's Culture
            // property.
            LanguageName lLanguageName = Culture.Current.LanguageName;
            using (IDocumentIndexer lDocumentIndexer = indexer.BeginDocument(Info.DocumentId))
            {
                DocumentIndexerUtility.IndexWords(lDocumentIndexer, Title, lLanguageName, "title", ref uWordCount, ref includePercentage);

                // Only the references held in m_data are indexed, and EmptyIfNull lets a missing
                // list index nothing.
                foreach (DataTypeReference reference in m_data.References.EmptyIfNull())
                {
                    DocumentIndexerUtility.IndexReference(lDocumentIndexer, reference, "references", ref uWordCount, ref includePercentage);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Detaching the handlers keeps the words from calling SetModified on a disposed
                // document. m_data is then set to null, so getters rely on VerifyNotDisposed
                // running before they dereference it.
                if (m_data != null && m_data.Words != null)
                {
                    foreach (Word word in m_data.Words)
                    {
                        word.PropertyChanged -= OnWordPropertyChanged;
                    }
                }
                m_data = null;
            }
            finally
            {
                // The finally block makes base disposal run even if detaching a handler throws.
                base.Dispose(disposing);
            }
        }
        #endregion

        #region Event Handlers

        void OnWordPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Changes to any other word property are ignored; only found-state changes need
            // saving.
            if (e.PropertyName == Word.IsFoundProperty)
            {
                SetModified();
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Static initializers run in textual order and every name used here is declared above, so
        /// none of these entries is null.
        /// </summary>
        private static readonly HashSet<string> s_setPropertiesToSave = new HashSet<string>(new[] { ResourceProperty, DisplayProperty, SizeProperty, WordsProperty, PassageProperty });

        private bool m_bWasLoaded;
        private WordFindData m_data;
        /// <summary>
        /// The resource is kept apart from m_data; SaveCore stores only its ResourceId, and
        /// LoadCore reopens it through the ResourceManager.
        /// </summary>
        private Resource m_resource;
        #endregion
    }
}
