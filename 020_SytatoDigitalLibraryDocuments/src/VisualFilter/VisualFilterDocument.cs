/*
 * Holds the settings of one saved visual filter: text-match options, search scope, reference
 * range, resource list, markup and field selection, morphology, and an ordered list of queries.
 * Each property setter checks disposal and passes the value to SetPropertyField, and calls
 * SetModified only when that call reports a change. LoadCore asks the VisualFilterManager for a
 * title and sync item and fills the fields from them. SaveCore builds a sync item back from the
 * fields, and IndexCore posts the title, reference strings and query text to the search indexer.
 * The query list is replaced by a fresh read-only copy on every edit, and the document listens to
 * each query's PropertyChanged event so that query edits also mark it modified.
 */
namespace Sytato.DigitalLibrary.Documents.VisualFilter
{
    using Sytato.DataTypes;
    using Sytato.DataTypes.Morph;
    using Sytato.DigitalLibrary;
    using Sytato.DigitalLibrary.Documents;
    using Sytato.DigitalLibrary.Searching;
    using Sytato.DigitalLibrary.VisualMarkup;
    using Sytato.Globalization;
    using Sytato.SearchEngine;
    using Sytato.Utility;
    using Sytato.Utility.Threading;
    using Lorvinix.Documents.Contracts.ResourceLists;
    using Lorvinix.Documents.Contracts.VisualFilters;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;

    public sealed class VisualFilterDocument : Document
    {
        /// <summary>
        /// The factory builds a VisualFilterManager from the document manager, and the
        /// m_VisualFilterManager property later finds that same manager by passing this kind to
        /// GetDocumentKindManager.
        /// </summary>
        public static readonly DocumentKind DocumentKind = new StandardDocumentKind(nameof(VisualFilter),
            dm => new VisualFilterManager(dm))
        {
            ObsoleteSyncItemTypes = new[] { "VisualFilter" }
        };

        /// <summary>
        /// These names are taken from the property expressions, so notifications and
        /// SetPropertyField calls keep matching the real property names.
        /// </summary>
        public static readonly string MatchCaseProperty = ExpressionUtility.GetPropertyName((VisualFilterDocument d) => d.MatchCase);
        public static readonly string MatchAllWordFormsProperty = ExpressionUtility.GetPropertyName((VisualFilterDocument d) => d.MatchAllWordForms);
        public static readonly string SearchKindProperty = ExpressionUtility.GetPropertyName((VisualFilterDocument d) => d.SearchKind);
        public static readonly string ReferenceRangeProperty = ExpressionUtility.GetPropertyName((VisualFilterDocument d) => d.ReferenceRange);
        public static readonly string SavedResourceListProviderProperty = ExpressionUtility.GetPropertyName((VisualFilterDocument d) => d.SavedResourceListProvider);
        public static readonly string SelectedMarkupAndFieldsProperty = ExpressionUtility.GetPropertyName((VisualFilterDocument d) => d.SelectedMarkupAndFields);
        public static readonly string SelectedMorphologyProperty = ExpressionUtility.GetPropertyName((VisualFilterDocument d) => d.SelectedMorphology);
        public static readonly string QueriesProperty = ExpressionUtility.GetPropertyName((VisualFilterDocument d) => d.Queries);

        /// <summary>
        /// Null means the value was never set. The getter then falls back to its default, and
        /// SaveCore writes the raw nullable so an unset value stays unset in the sync item.
        /// </summary>
        private bool? m_bMatchCase;

        private bool? m_bMatchAllWordForms;

        /// <summary>
        /// May be null. SaveCore then writes a null Range, and IndexCore posts no references.
        /// </summary>
        private ReferenceRange m_refRange;

        private SearchKindEnum m_searchKind;
        private string m_strSavedResourceListProvider;
        /// <summary>
        /// Never changed in place. Each edit builds a new collection, so a caller holding the old
        /// one keeps an unchanged snapshot.
        /// </summary>
        private ReadOnlyCollection<VisualFilterQuery> m_collQueries;
        private MorphDataType m_dtSelectedMorphology;
        private MarkupAndFieldsSelection m_selectedMarkupAndFields;

        public VisualFilterDocument(DocumentInfo info)
            : base(info)
        {
            // The default scope depends on the module name: ReferenceRange when it equals "Noet",
            // WholeWork otherwise. LoadCore replaces it when the saved kind parses.
            m_searchKind = CommonPaths.LorvinixModuleName == "Noet" ?
                SearchKindEnum.ReferenceRange :
                SearchKindEnum.WholeWork;
            m_collQueries = ListUtility.CreateReadOnlyCollection<VisualFilterQuery>();
        }

        public bool MatchCase
        {
            get
            {
                VerifyNotDisposed();

                bool? bMatchCase = m_bMatchCase;
                // A null field falls back to GetDefaultMatchCase, which returns false.
                return bMatchCase.HasValue ? bMatchCase.GetValueOrDefault() : GetDefaultMatchCase();
            }
            set
            {
                VerifyNotDisposed();

                // Turning MatchCase on forces MatchAllWordForms off, and the reverse setter does
                // the same. The calls stop there, because setting a value to false changes nothing
                // else. Setting one to false never turns the other on.
                if (SetPropertyField(MatchCaseProperty, value, ref m_bMatchCase))
                {
                    if (value)
                    {
                        MatchAllWordForms = false;
                    }

                    SetModified();
                }
            }
        }

        public bool MatchAllWordForms
        {
            get
            {
                VerifyNotDisposed();

                bool? bMatchAllWordForms = m_bMatchAllWordForms;
                // A null field falls back to GetDefaultMatchAllWordForms, which returns true, so a
                // new document matches word forms without matching case.
                return bMatchAllWordForms.HasValue ? bMatchAllWordForms.GetValueOrDefault() : GetDefaultMatchAllWordForms();
            }
            set
            {
                VerifyNotDisposed();

                if (SetPropertyField(MatchAllWordFormsProperty, value, ref m_bMatchAllWordForms))
                {
                    if (value)
                    {
                        MatchCase = false;
                    }

                    SetModified();
                }
            }
        }

        public SearchKindEnum SearchKind
        {
            get
            {
                VerifyNotDisposed();
                return m_searchKind;
            }
            set
            {
                VerifyNotDisposed();
                if (SetPropertyField(SearchKindProperty, value, ref m_searchKind))
                {
                    SetModified();
                }
            }
        }

        public ReferenceRange ReferenceRange
        {
            get
            {
                VerifyNotDisposed();
                return m_refRange;
            }
            set
            {
                VerifyNotDisposed();
                if (SetPropertyField(ReferenceRangeProperty, value, ref m_refRange))
                {
                    SetModified();
                }
            }
        }

        public string SavedResourceListProvider
        {
            get
            {
                VerifyNotDisposed();
                return m_strSavedResourceListProvider;
            }
            set
            {
                VerifyNotDisposed();
                if (SetPropertyField(SavedResourceListProviderProperty, value, ref m_strSavedResourceListProvider))
                {
                    SetModified();
                }
            }
        }

        public MarkupAndFieldsSelection SelectedMarkupAndFields
        {
            get
            {
                VerifyNotDisposed();
                return m_selectedMarkupAndFields;
            }
            set
            {
                VerifyNotDisposed();
                if (SetPropertyField(SelectedMarkupAndFieldsProperty, value, ref m_selectedMarkupAndFields))
                {
                    SetModified();
                }
            }
        }

        public MorphDataType SelectedMorphology
        {
            get
            {
                VerifyNotDisposed();
                return m_dtSelectedMorphology;
            }
            set
            {
                VerifyNotDisposed();
                if (SetPropertyField(SelectedMorphologyProperty, value, ref m_dtSelectedMorphology))
                {
                    SetModified();
                }
            }
        }

        public ReadOnlyCollection<VisualFilterQuery> Queries
        {
            get
            {
                return m_collQueries;
            }
        }

        /// <summary>
        /// The new query is not part of Queries until it is passed to AddQuery, which requires the
        /// query's OwnerDocument to be this document.
        /// </summary>
        public VisualFilterQuery CreateQuery()
        {
            return new VisualFilterQuery(this);
        }

        public void AddQuery(VisualFilterQuery query)
        {
            if (query == null)
            {
                throw new ArgumentNullException(nameof(query));
            }

            if (query.OwnerDocument != this)
            {
                throw new ArgumentException();
            }

            // The list is copied, added to and swapped in. Adding the same query twice stores it
            // twice and subscribes Query_PropertyChanged twice.
            var listQueries = m_collQueries.ToList();
            listQueries.Add(query);

            query.PropertyChanged += Query_PropertyChanged;
            m_collQueries = listQueries.AsReadOnly();
            SetModified();
            RaisePropertyChanged(QueriesProperty);
        }

        public void DeleteQuery(VisualFilterQuery query)
        {
            if (query == null)
            {
                throw new ArgumentNullException(nameof(query));
            }

            if (query.OwnerDocument != this)
            {
                throw new ArgumentException();
            }

            var listQueries = m_collQueries.ToList();
            // List.Remove drops only the first match. If the query is absent the list keeps its
            // contents, but the document is still marked modified and QueriesProperty is still
            // raised.
            listQueries.Remove(query);

            query.PropertyChanged -= Query_PropertyChanged;
            m_collQueries = listQueries.AsReadOnly();
            SetModified();
            RaisePropertyChanged(QueriesProperty);
        }

        /// <summary>
        /// Both indices must lie in the range 0 to Count - 1, so any call on an empty list throws.
        /// The destination counts positions after the removal. For example, with [A, B, C],
        /// MoveQuery(0, 2) removes A to give [B, C], then inserts at 2 to give [B, C, A].
        /// </summary>
        public void MoveQuery(int nIndexOfQuery, int nDestinationIndex)
        {
            if (nIndexOfQuery < 0 || nIndexOfQuery >= m_collQueries.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(nIndexOfQuery));
            }

            if (nDestinationIndex < 0 || nDestinationIndex >= m_collQueries.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(nDestinationIndex));
            }

            if (nIndexOfQuery == nDestinationIndex)
            {
                return;
            }

            var query = m_collQueries[nIndexOfQuery];

            var listQueries = m_collQueries.ToList();
            listQueries.RemoveAt(nIndexOfQuery);
            listQueries.Insert(nDestinationIndex, query);

            m_collQueries = listQueries.AsReadOnly();
            SetModified();
            RaisePropertyChanged(QueriesProperty);
        }

        /// <summary>
        /// MatchCase true gives Exact, otherwise CaseInsensitive. MatchAllWordForms true gives
        /// WordBeginning, otherwise WildcardsOnly. With the defaults (false, true) the result is
        /// CaseInsensitive with WordBeginning. The language always comes from the current culture
        /// and is not stored in the document.
        /// </summary>
        public TextMatchSettings CreateTextMatchSettings()
        {
            return new TextMatchSettings
            {
                CaseSensitivity = MatchCase ? CaseSensitivity.Exact : CaseSensitivity.CaseInsensitive,
                LanguageInfo = new LanguageInfo(Culture.Current.LanguageName),
                TextMatch = MatchAllWordForms ? TextMatch.WordBeginning : TextMatch.WildcardsOnly
            };
        }

        /// <summary>
        /// SearchKind, MatchCase and MatchAllWordForms are set through their setters, which raise
        /// notifications and call SetModified. The other values are written straight to their
        /// fields.
        /// </summary>
        protected override void LoadCore(IWorkState state)
        {
            string strRenderedTitle;
            VisualFilterSyncItem syncItem;
            m_VisualFilterManager.Load(Info.DocumentId, out strRenderedTitle, out syncItem);

            if (strRenderedTitle != null)
            {
                Title = strRenderedTitle;
            }

            if (syncItem != null)
            {
                SearchKindEnum search;
                // The saved kind is converted by member name. If no member of SearchKindEnum has
                // that name, the kind chosen in the constructor stays.
                if (EnumUtility.TryParse(syncItem.SearchKind.ToString(), out search))
                {
                    SearchKind = search;
                }

                // MatchCase is applied before MatchAllWordForms. If both were saved as true, the
                // second setter runs last and turns MatchCase back to false.
                if (syncItem.MatchCase.HasValue)
                {
                    MatchCase = syncItem.MatchCase.Value;
                }

                if (syncItem.MatchForms.HasValue)
                {
                    MatchAllWordForms = syncItem.MatchForms.Value;
                }

                // Assigned even when syncItem.Range is null, in which case LoadReferenceRange
                // returns null and the range is cleared.
                m_refRange = LoadReferenceRange(syncItem.Range);

                // The resource list is kept as the string form of its parameters dictionary.
                // SaveCore rebuilds it through ResourceList.LoadFromParametersDictionary.
                m_strSavedResourceListProvider = syncItem.ResourceList.IfNotNull(x => x.ToParametersDictionary().ToString());

                if (syncItem.Selection != null)
                {
                    // Field names are resolved through NamedField.GetByName. Style paths the
                    // manager cannot resolve become VisualMarkupUnknownStyle entries, so their
                    // names still reach the selection, and ConvertStyleIdToStylePath turns them
                    // back into paths on save.
                    var listFields = ListUtility.EmptyIfNull(syncItem.Selection.Fields).Select(NamedField.GetByName).ToList();

                    var selectedStyles = ListUtility.EmptyIfNull(syncItem.Selection.Styles).WhereNotNull();
                    var listStyles = selectedStyles.Select(delegate(string stylePath)
                    {
                        var style = m_VisualFilterManager.GetStyleByStylePath(stylePath);
                        if(style == null)
                        {
                            style = VisualMarkupUnknownStyle.Create(stylePath);
                        }
                        return style;
                    })
                    .WhereNotNull().Select(x => x.Name).ToList();
                    m_selectedMarkupAndFields = new MarkupAndFieldsSelection(listStyles, listFields);
                }

                DataType type;
                // An unknown morphology name leaves the current selection as it is. The cast
                // throws InvalidCastException if the named data type is not a MorphDataType.
                if (syncItem.Morph != null && DataTypeManager.Instance.DataTypes.TryGetValue(syncItem.Morph, out type))
                {
                    m_dtSelectedMorphology = (MorphDataType)type;
                }

                // Each saved query becomes a new query owned by this document and is subscribed,
                // so later edits to it mark the document modified.
                if (syncItem.Queries == null)
                {
                    m_collQueries = ListUtility.CreateReadOnlyCollection<VisualFilterQuery>();
                }
                else
                {
                    var listQueries = new List<VisualFilterQuery>();

                    foreach (var query in syncItem.Queries)
                    {
                        var queryNew = new VisualFilterQuery(this)
                        {
                            QueryText = query.Text,
                            FormattingKey = query.Style
                        };

                        listQueries.Add(queryNew);
                        queryNew.PropertyChanged += Query_PropertyChanged;
                    }

                    m_collQueries = listQueries.AsReadOnly();
                }
            }
        }

        protected override void SaveCore()
        {
            // Empty reference, style and field lists are written as null, and so is empty query
            // text. SearchKind is converted by name, ignoring case. A style name that
            // ConvertStyleIdToStylePath cannot map becomes a null entry, which LoadCore drops
            // again through WhereNotNull.
            VisualFilterSyncItem syncItem = new VisualFilterSyncItem
            {
                SearchKind = EnumUtility.Parse<VisualFilterSearchKind>(SearchKind.ToString(), Utility.CaseSensitivity.IgnoreCase),
                MatchCase = this.m_bMatchCase,
                MatchForms = this.m_bMatchAllWordForms,
                Range = m_refRange == null ? null :
                    new VisualFilterRange
                    {
                        Title = m_refRange.Title,
                        References = m_refRange.References
                                .IfNotNull(x => x
                                    .Select(dtr => dtr.SaveToString())
                                    .ToReadOnlyCollection()
                                    .NullIfEmpty()),
                        IsUserDefined = m_refRange.IsUserDefined
                    },

                ResourceList = StringUtility.IsNullOrEmpty(SavedResourceListProvider) ? null :
                    ResourceList.LoadFromParametersDictionary(new ParametersDictionary(SavedResourceListProvider)),

                Morph = this.SelectedMorphology.IfNotNull(x => x.Name),

                Selection = m_selectedMarkupAndFields == null ? null :
                    new VisualFilterSelection
                    {
                        Styles = m_selectedMarkupAndFields.StyleNames
                            .IfNotNull(x => x.Select(ConvertStyleIdToStylePath).ToReadOnlyCollection())
                            .NullIfEmpty(),

                        Fields = m_selectedMarkupAndFields.Fields
                            .IfNotNull(x => x.Select(y => y.Name)
                                .ToReadOnlyCollection()
                                .NullIfEmpty())
                    },

                Queries = m_collQueries
                    .Select(x => new Lorvinix.Documents.Contracts.VisualFilters.VisualFilterQuery
                    {
                        Text = x.QueryText.NullIfEmpty(),
                        Style = x.FormattingKey
                    })
                    .ToReadOnlyCollection()
            };

            m_VisualFilterManager.Save(Info.DocumentId, syncItem, Title);
        }

        /// <summary>
        /// A registered style gives its own path. Otherwise the name is tried as an unknown-style
        /// ID, which can carry its path. A null ID or one that fits neither case gives null.
        /// </summary>
        private string ConvertStyleIdToStylePath(string styleId)
        {
            string stylePath = null;

            if (styleId != null)
            {
                VisualMarkupNamedStyle style = m_VisualFilterManager.GetStyleByName(styleId);

                if (style != null)
                {
                    stylePath = style.GetStylePath();
                }
                else if (!VisualMarkupUnknownStyle.TryGetStylePathFromUnknownStyleId(styleId, out stylePath))
                {
                    // Should not normally happen, but to be safe: this style ID isn't in the style
                    // registry and it isn't a property-option "unknown style ID", so we assume
                    // it's invalid and ignore it.

                    stylePath = null;
                }
            }

            return stylePath;
        }

        /// <summary>
        /// A single character counter and a single word counter run through the title, then the
        /// references, then the queries, so every posting gets positions after the previous one.
        /// Word positions start at wordtype_content + 1, which is 1.
        /// </summary>
        protected override void IndexCore(Indexer indexer, IWorkState state)
        {
            const int wordtype_content = 0;

            int nCharPosition = 0;
            int nWordPosition = wordtype_content + 1;

            LanguageName lang = Culture.Current.LanguageName;

            using (IDocumentIndexer documentIndexer = indexer.BeginDocument(Info.DocumentId))
            {
                DocumentIndexerUtility.IndexWords(documentIndexer, Title, lang, "title", ref nCharPosition, ref nWordPosition);

                if (this.ReferenceRange != null)
                {
                    // References are enumerated through UntilCanceled with the work state.
                    foreach (DataTypeReference dtr in
                        this.ReferenceRange.References.UntilCanceled(state))
                    {
                        string strScripture = dtr.ToString();
                        int nScriptureLength = strScripture.Length;
                        var hs = TextBreaker.GetWordBreaks(strScripture, Culture.Current);
                        var nWordLength = hs.Count();

                        // Each reference is posted once as a whole. For example, a reference whose
                        // string is 10 characters long, with 3 entries from GetWordBreaks, is
                        // posted at the current positions with lengths 10 and 3, and the counters
                        // then advance by 10 and by 3.
                        documentIndexer.AddPosting(dtr, nCharPosition, nScriptureLength, nWordPosition, nWordLength, "reference", 0, 0, 0, 0);

                        nCharPosition += nScriptureLength;
                        nWordPosition += nWordLength;
                    }
                }

                foreach (VisualFilterQuery vfq in this.Queries)
                {
                    // A null QueryText is indexed as an empty string.
                    DocumentIndexerUtility.IndexWords(documentIndexer, vfq.QueryText ?? string.Empty, lang, "query", ref nCharPosition, ref nWordPosition);
                }
            }
        }

        /// <summary>
        /// Looked up on every access from the document manager by DocumentKind. The cast fails if a
        /// manager of another type is registered for that kind.
        /// </summary>
        private VisualFilterManager m_VisualFilterManager
        {
            get
            {
                return (VisualFilterManager)Info.DocumentManager.GetDocumentKindManager(DocumentKind);
            }
        }

        /// <summary>
        /// Any property change on any subscribed query marks the whole document modified.
        /// </summary>
        private void Query_PropertyChanged(object sender, EventArgs e)
        {
            SetModified();
        }

        /// <summary>
        /// A missing saved range gives null, which leaves the document with no reference range.
        /// </summary>
        static private ReferenceRange LoadReferenceRange(VisualFilterRange range)
        {
            if(range == null)
            {
                return null;
            }

            // Every saved reference string that loads is kept, and one that does not is skipped.
            // A null list gives an empty range that still keeps its title and its user-defined flag.
            var references = ListUtility
                .EmptyIfNull(range.References)
                .Select(s =>
                {
                    return DataTypeManager.Instance.LoadReference(s);
                })
                .WhereNotNull()
                .ToList()
                .AsReadOnly();

            return CollectionReferenceRange.Create(range.Title, references, range.IsUserDefined);
        }

        /// <summary>
        /// Used only while m_bMatchCase is null.
        /// </summary>
        private static bool GetDefaultMatchCase()
        {
            return false;
        }

        /// <summary>
        /// Used only while m_bMatchAllWordForms is null. Together with the false default for
        /// MatchCase, the defaults keep the two options from both being true.
        /// </summary>
        private static bool GetDefaultMatchAllWordForms()
        {
            return true;
        }
    }
}
