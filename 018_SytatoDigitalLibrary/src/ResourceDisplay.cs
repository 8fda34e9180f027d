/*
 * Serves as the abstract base for a display of one Resource: it checks callers' arguments and
 * object state, then hands the real work to abstract or virtual Core methods and On hooks that
 * subclasses override. Each navigation request goes through one helper that raises Navigating,
 * runs the subclass's Core method and raises Navigated only when that method reports success. Find
 * requests run FindAsyncCore on BackgroundWorker threads, keyed by a caller-supplied user state so
 * they can be cancelled and reported through FindCompleted. Visual filter edits are tracked per
 * filter and can be batched in nested change scopes. Most public members first call VerifyAccess,
 * and most also call VerifyNotDisposed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Logging;
using Sytato.Utility.Windows;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Searching;
using Sytato.DigitalLibrary.UserInputData;
using System.Windows;
using Lorvinix.CustomDictionaryServices;

namespace Sytato.DigitalLibrary
{
    [ObjectiveCVisible]
    public abstract class ResourceDisplay: NotifyPropertyChangedThreadAffinedBase, IDisposable
    {
        #region
        /// <summary>
        /// Property names for change notification come from lambda expressions rather than string
        /// literals, so they follow the property if it is renamed.
        /// </summary>
        public static readonly string CurrentPositionProperty =
            ExpressionUtility.GetPropertyName<ResourceDisplay, ResourcePosition>(x => x.CurrentPosition);

        public static readonly string CurrentContentsEntryProperty =
            ExpressionUtility.GetPropertyName<ResourceDisplay, ResourceContentsEntry>(x => x.CurrentContentsEntry);

        public static readonly string CurrentDisplayArticleProperty =
            ExpressionUtility.GetPropertyName<ResourceDisplay, ResourceDisplayArticle>(x => x.CurrentDisplayArticle);

        public static readonly string CurrentMilestonesProperty =
            ExpressionUtility.GetPropertyName<ResourceDisplay, ReadOnlyCollection<ResourceMilestoneRange>>(x => x.CurrentMilestones);

        public static readonly string ActiveMilestoneIndexProperty =
            ExpressionUtility.GetPropertyName<ResourceDisplay, ResourceMilestoneIndex>(x => x.ActiveMilestoneIndex);
        #endregion

        /// <summary>
        /// One shared logger for all displays; RaiseDisplayAction writes to it only when debug
        /// logging is enabled.
        /// </summary>
        private static readonly Logger Log = LogManager.GetLogger("ResourceDisplay");

        /// <summary>
        /// Set once in the constructor and never null, because the constructor rejects a null
        /// resource.
        /// </summary>
        private readonly Resource m_resource;
        /// <summary>
        /// Maps each caller's user-state object to the worker running its find; FindAsync adds the
        /// entry, CancelAsync looks it up and the completion handler removes it, so a key can be
        /// reused once its find has completed.
        /// </summary>
        private readonly Dictionary<object, BackgroundWorker> m_dictAsyncWork;
        /// <summary>
        /// Stays null when the resource has no display parts, so InlineResourceDisplayParts can
        /// return null and Dispose checks for it.
        /// </summary>
        private readonly ResourceDisplayPartSet m_listInlineResourceDisplayPartSet;

        /// <summary>
        /// Delegate fields back the custom event accessors below; the constructor seeds most of
        /// them so the Raise methods can invoke them without a null check.
        /// </summary>
        private EventHandler<ResourceDisplayActionEventArgs> m_fnDisplayAction;
        private EventHandler<GenericEventArgs<ResourceDisplayNavigationSettings>> m_fnNavigating;
        private EventHandler<GenericEventArgs<ResourceDisplayNavigationSettings>> m_fnNavigated;
        private EventHandler m_fnSelectionChanged;
        private EventHandler m_fnVisibleRegionChanged;
        private EventHandler m_fnNavigatedRegionReady;
        private EventHandler<ResourceFindCompletedEventArgs> m_fnFindCompleted;

        #region State
        /// <summary>
        /// Set only after CreateControlCore returns, so if that call throws, CreateControl can be
        /// tried again.
        /// </summary>
        private bool m_bControlCreated;
        /// <summary>
        /// Set only by StartDisposing, not by Dispose; while it is true, VisualFiltersChanged
        /// ignores filter changes.
        /// </summary>
        private bool m_bDisposing;
        /// <summary>
        /// Set only at the end of Dispose(), after Dispose(true) has run.
        /// </summary>
        private bool m_bDisposed;
        #endregion

        #region VisualFilters
        private readonly ObservableCollection<VisualFilter> m_listVisualFilters;
        /// <summary>
        /// Holds every filter currently subscribed to Changed, so handlers can still be removed
        /// after a Reset, which reports no old items.
        /// </summary>
        private readonly List<VisualFilter> m_listWatchedVisualFilters;
        #endregion

        #region UserInputDataSource
        private UserInputDataSource m_userinputdataSource;
        #endregion

        #region VisualFilterChangeScope
        /// <summary>
        /// Count of open StartVisualFilterChanges scopes; filter changes are reported right away
        /// only when it is zero.
        /// </summary>
        private int m_nVisualFilterChangeScopeDepth;
        /// <summary>
        /// Records that a change was held back while a scope was open, so the outermost scope can
        /// report it once when it closes.
        /// </summary>
        private bool m_bVisualFiltersChangedInScope;
        #endregion

        protected ResourceDisplay(Resource resource)
        {
            if (resource == null)
                throw new ArgumentNullException("resource");

            m_resource = resource;
            m_dictAsyncWork = new Dictionary<object, BackgroundWorker>();

            #region VisualFilters
            // The handler is attached here, while the collection is still empty, so every filter
            // added later is seen and subscribed.
            m_listVisualFilters = ObservableCollectionUtility.Create<VisualFilter>();
            m_listVisualFilters.CollectionChanged += VisualFilters_CollectionChanged;
            m_listWatchedVisualFilters = new List<VisualFilter>();
            #endregion

            #region Inline Resource Display Parts
            // A part set is built only if the resource has display parts; each part is wrapped in
            // a ResourceDisplayPartModel.
            if (resource.ResourceDisplayParts.Count > 0)
            {
                m_listInlineResourceDisplayPartSet = new ResourceDisplayPartSet(OurResources.ResourceDisplayPartsInline,
                                                                                resource.ResourceDisplayParts.Select(x => new ResourceDisplayPartModel(x)));
                
                // Any property change on a single part, and an IsEnabled change on the set, both
                // end in OnResourceInterlinearOptionsChanged.
                m_listInlineResourceDisplayPartSet.DisplayParts.ForEach(x => x.PropertyChanged += ResourceDisplayPartModel_PropertyChanged);
                m_listInlineResourceDisplayPartSet.PropertyChanged += InlineResourceDisplayPartSet_PropertyChanged;
            }
            #endregion

            #region Events
            // Navigating and Navigated start as empty delegates, so NavigateAndRaiseEvents can
            // always invoke them.
            m_fnNavigating = delegate { };
            m_fnNavigated = delegate { };
            // These seed delegates call the virtual On hooks, so a subclass's hook runs first,
            // ahead of any handler added later through the event accessors.
            m_fnDisplayAction = (sender, e) => OnDisplayAction(e);
            m_fnSelectionChanged = (sender, e) => OnSelectionChanged();
            m_fnVisibleRegionChanged = (sender, e) => OnVisibleRegionChanged();
            m_fnNavigatedRegionReady = (sender, e) => OnNavigatedRegionReady();
            #endregion
        }

        /// <summary>
        /// Checks the argument, access and disposal before it logs; the region's rich text is
        /// fetched and serialized to XML only when debug logging is on. Afterwards OnDisplayAction
        /// runs, followed by any subscribers.
        /// </summary>
        protected void RaiseDisplayAction(ResourceDisplayActionEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            VerifyAccess();
            VerifyNotDisposed();

            if (Log.IsDebugEnabled)
            {
                Log.Debug("DisplayAction {0} raised for resource '{1}' (IsLink: {2}).",
                          e.Action, m_resource.ResourceId, e.IsLink);

                var richTextContent = e.Region == null ? null : e.Region.GetRichTextContent();
                Log.Debug("DisplayAction RichText: " +
                          (richTextContent == null
                               ? "(null)"
                               : DigitalLibraryRichText.Serializer.WriteRichTextToXml(richTextContent)));
            }

            m_fnDisplayAction(this, e);
        }

        /// <summary>
        /// Subclasses call these protected Raise methods to fire their events; each one runs the
        /// matching On hook and then the subscribers, and throws once the display is disposed.
        /// </summary>
        protected void RaiseSelectionChanged()
        {
            VerifyAccess();
            VerifyNotDisposed();

            m_fnSelectionChanged(this, EventArgs.Empty);
        }

        protected void RaiseVisibleRegionChanged()
        {
            VerifyAccess();
            VerifyNotDisposed();

            m_fnVisibleRegionChanged(this, EventArgs.Empty);
        }
        
        protected void RaiseNavigatedRegionReady()
        {
            VerifyAccess();
            VerifyNotDisposed();

            m_fnNavigatedRegionReady(this, EventArgs.Empty);
        }

        public Resource Resource
        {
            get { return m_resource; }
        }

        /// <summary>
        /// These capability flags and view models default to false or null; a subclass overrides
        /// the ones it supports.
        /// </summary>
        public virtual bool SupportsFind
        {
            get { return false; }
        }

        public virtual bool SupportsPagination
        {
            get { return false; }
        }

        public virtual bool SupportsInlineSearch
        {
            get { return false; }
        }

        public virtual FindBarModel FindBar
        {
            get { return null; }
        }

        public virtual ReadAloudViewModel ReadAloudView
        {
            get { return null; }
        }

        /// <summary>
        /// Returns null when the resource had no display parts at construction.
        /// </summary>
        public ResourceDisplayPartSet InlineResourceDisplayParts
        {
            get { return m_listInlineResourceDisplayPartSet; }
        }

        public virtual VisualBookmarkViewModel VisualBookmarkView
        {
            get { return null; }
        }

        #region Models

        /// <summary>
        /// Builds a new list on every call: for each milestone index on the resource it calls
        /// GetCurrentMilestonesCore and passes the result to IfNotNull with the list's Add. It
        /// calls the Core method directly, so the per-index argument checks in GetCurrentMilestones
        /// are skipped.
        /// </summary>
        public virtual ReadOnlyCollection<ResourceMilestoneRange> CurrentMilestones
        {
            get
            {
                VerifyAccess();
                VerifyNotDisposed();

                var listMilestones = new List<ResourceMilestoneRange>();

                var resource = Resource;
                if (resource != null)
                {
                    resource.MilestoneIndexes.ForEach(index =>
                        GetCurrentMilestonesCore(index).IfNotNull(listMilestones.Add));
                }

                return listMilestones.AsReadOnly();
            }
        }

        /// <summary>
        /// Defaults to null; the base SetActiveMilestoneIndexCore does not store the index, so this
        /// stays null unless both are overridden.
        /// </summary>
        public virtual ResourceMilestoneIndex ActiveMilestoneIndex
        {
            get { return null; }
        }

        #endregion


        #region VisualFilters

        /// <summary>
        /// Gets the collection of Visual Filters being applied to the Resource
        /// 
        /// Use this collection to add, modify, or remove VisualFilters being applied.
        /// </summary>
        /// <value>
        /// The visual filters.
        /// </value>
        public Collection<VisualFilter> VisualFilters
        {
            // The collection is observed, so adding, removing, replacing or resetting filters, and
            // any Changed event from a contained filter, reach VisualFiltersChanged.
            get { return m_listVisualFilters; }
        }

        /// <summary>
        /// Filter changes are dropped while the display is disposing. Inside an open change scope
        /// they only set a flag, so several edits lead to one OnVisualFiltersChanged call when the
        /// outermost scope ends.
        /// </summary>
        private void VisualFiltersChanged()
        {
            if (IsDisposing)
                return;

            if (m_nVisualFilterChangeScopeDepth == 0)
                OnVisualFiltersChanged();
            else
                m_bVisualFiltersChangedInScope = true;
        }

        #endregion

        
        #region UserInputDataSource

        /// <summary>
        /// Gets or sets the user input data source to use for this resource display.
        /// </summary>
        /// <value>The user input data source.</value>
        public UserInputDataSource UserInputDataSource
        {
            // Created lazily: the first get with no source set creates a
            // UserInputDictionaryDataSource. Setting null causes the next get to create a new one.
            get
            {
                VerifyAccess();
                VerifyNotDisposed();

                if (m_userinputdataSource == null)
                    m_userinputdataSource = new UserInputDictionaryDataSource();

                return m_userinputdataSource;
            }
            set
            {
                VerifyAccess();
                VerifyNotDisposed();

                m_userinputdataSource = value;
            }
        }

        #endregion

        #region Resource Display View Options

        /// <summary>
        /// Each view-option setter forwards its value straight to a virtual hook that does nothing
        /// in the base class; unlike most members, these setters do not call VerifyAccess or
        /// VerifyNotDisposed.
        /// </summary>
        public void SetDynamicTranslationResourceId(string resourceId)
        {
            OnDynamicTranslationResourceIdChanged(resourceId);
        }

        public void SetTextScriptFonts(ReadOnlyDictionary<TextScript, string> listTextScriptFonts)
        {
            OnTextScriptFontsChanged(listTextScriptFonts);
        }

        public void SetIsJustificationEnabled(bool bIsJustificationEnabled)
        {
            OnIsJustificationEnabledChanged(bIsJustificationEnabled);
        }

        public void SetLineSpacing(int lineSpacingPercent)
        {
            OnLineSpacingChanged(lineSpacingPercent);
        }

        public void SetIsInlineFootnotesEnabled(bool bIsInlineFootnoesEnabled)
        {
            OnIsInlineFootnotesEnabledChanged(bIsInlineFootnoesEnabled);
        }

        public void SetUseRedLetter(bool bUseRedLetter)
        {
            OnUseRedLetterChanged(bUseRedLetter);
        }

        public void SetIsRightToLeft(bool bIsRightToLeft)
        {
            OnIsRightToLeftChanged(bIsRightToLeft);
        }

        public void SetIsPaginated(bool bShouldPaginate)
        {
            OnIsPaginatedChanged(bShouldPaginate);
        }

        public void SetLayoutEvaluator(IResourceDisplayColumnLayoutEvaluator evaluator)
        {
            OnLayoutEvaluatorChanged(evaluator);
        }

        public void SetResourceAvailabilityEvaluator(IResourceAvailabilityEvaluator evaluator)
        {
            OnResourceAvailabilityEvaluatorChanged(evaluator);
        }

        public void SetResourceExpandedToggleEvaluator(IResourceExpandedToggleEvaluator evaluator)
        {
            OnResourceExpandedToggleEvaluatorChanged(evaluator);
        }

        public void SetUseSentenceBoundaryData(bool useSentenceBoundaryData)
        {
            OnUseSentenceBoundaryDataChanged(useSentenceBoundaryData);
        }

        public void SetVerseBoundaryDataProvider(IResourceVerseBoundaryDataProvider provider)
        {
            OnVerseBoundaryDataProviderChanged(provider);
        }
        
        #endregion

        // application family
        public void SetApplicationFamilyProvider(IApplicationFamilyProvider provider)
        {
            OnApplicationFamilyProviderChanged(provider);
        }

        /// <summary>
        /// The event accessors call VerifyAccess but not VerifyNotDisposed, so handlers can still
        /// be added or removed after disposal.
        /// </summary>
        public event EventHandler<ResourceDisplayActionEventArgs> DisplayAction
        {
            add
            {
                VerifyAccess();
                m_fnDisplayAction += value;
            }
            remove
            {
                VerifyAccess();
                m_fnDisplayAction -= value;
            }
        }

        public event EventHandler<GenericEventArgs<ResourceDisplayNavigationSettings>> Navigating
        {
            add
            {
                VerifyAccess();
                m_fnNavigating += value;
            }
            remove
            {
                VerifyAccess();
                m_fnNavigating -= value;
            }
        }

        public event EventHandler<GenericEventArgs<ResourceDisplayNavigationSettings>> Navigated
        {
            add
            {
                VerifyAccess();
                m_fnNavigated += value;
            }
            remove
            {
                VerifyAccess();
                m_fnNavigated -= value;
            }
        }

        public event EventHandler SelectionChanged
        {
            add
            {
                VerifyAccess();
                m_fnSelectionChanged += value;
            }
            remove
            {
                VerifyAccess();
                m_fnSelectionChanged -= value;
            }
        }

        public event EventHandler VisibleRegionChanged
        {
            add
            {
                VerifyAccess();
                m_fnVisibleRegionChanged += value;
            }
            remove
            {
                VerifyAccess();
                m_fnVisibleRegionChanged -= value;
            }
        }

        public event EventHandler NavigatedRegionReady
        {
            add
            {
                VerifyAccess();
                m_fnNavigatedRegionReady += value;
            }
            remove
            {
                VerifyAccess();
                m_fnNavigatedRegionReady -= value;
            }
        }
        /// <summary>
        /// Unlike the other events, this one is not seeded in the constructor and has no On hook
        /// that runs first; it is fired through Raise in the find completion handler.
        /// </summary>
        public event EventHandler<ResourceFindCompletedEventArgs> FindCompleted
        {
            add
            {
                VerifyAccess();
                m_fnFindCompleted += value;
            }
            remove
            {
                VerifyAccess();
                m_fnFindCompleted -= value;
            }
        }

        /// <summary>
        /// Rejects a null index and an index from another resource, then asks the subclass for the
        /// range currently shown for that index.
        /// </summary>
        public ResourceMilestoneRange GetCurrentMilestones(ResourceMilestoneIndex index)
        {
            VerifyAccess();
            VerifyNotDisposed();

            if (index == null)
                throw new ArgumentNullException("index");

            ResourceUtility.VerifyArgumentResource(index.Resource, m_resource, "index");

            return GetCurrentMilestonesCore(index);
        }

        protected abstract ResourceMilestoneRange GetCurrentMilestonesCore(ResourceMilestoneIndex index);

        public abstract ResourcePosition CurrentPosition { get; }

        public abstract ResourceContentsEntry CurrentContentsEntry { get; }

        public abstract ResourceDisplayArticle CurrentDisplayArticle { get; }

        /// <summary>
        /// The region queries and lookups return null unless a subclass overrides them.
        /// </summary>
        public virtual ResourceDisplayRegion GetSelectedRegion()
        {
            return null;
        }

        public virtual ResourceDisplayRegion GetVisibleRegion()
        {
            return null;
        }

        public virtual ResourceDisplayRegion GetNavigatedRegion()
        {
            return null;
        }

        public virtual ResourceDisplayRegion GetExpandedRegion()
        {
            return null;
        }

        public virtual ResourceDisplayRegion GetRegionFromPosition(ResourcePosition resourcePosition)
        {
            return null;
        }
        
        public virtual ResourceDisplayRegion GetRegionFromTag(string strTag)
        {
            return null;
        }

        /// <summary>
        /// Default popup height is half the width: an optimal width of 400 gives a 400 by 200 size.
        /// </summary>
        public virtual Size GetPopupSize(double fOptimalWidth)
        {
            return new Size(fOptimalWidth, fOptimalWidth / 2);
        }

        public bool NavigateToPosition(ResourcePosition position)
        {
            return NavigateToPosition(position, null);
        }

        /// <summary>
        /// Each NavigateTo method checks access and disposal, rejects null, requires that the
        /// target belongs to this display's resource, and then sends the Core call through
        /// NavigateAndRaiseEvents. The settings argument may be null.
        /// </summary>
        public bool NavigateToPosition(ResourcePosition position, ResourceDisplayNavigationSettings settings)
        {
            VerifyAccess();
            VerifyNotDisposed();

            if (position == null)
                throw new ArgumentNullException("position");

            ResourceUtility.VerifyArgumentResource(position.Resource, m_resource, "position");

            return NavigateAndRaiseEvents(() => NavigateToPositionCore(position, settings), settings);
        }

        protected abstract bool NavigateToPositionCore(ResourcePosition position, ResourceDisplayNavigationSettings settings);

        public bool NavigateToContentsEntry(ResourceContentsEntry entry)
        {
            return NavigateToContentsEntry(entry, null);
        }

        public bool NavigateToContentsEntry(ResourceContentsEntry entry, ResourceDisplayNavigationSettings settings)
        {
            VerifyAccess();
            VerifyNotDisposed();

            if (entry == null)
                throw new ArgumentNullException("entry");

            ResourceUtility.VerifyArgumentResource(entry.Resource, m_resource, "entry");

            return NavigateAndRaiseEvents(() => NavigateToContentsEntryCore(entry, settings), settings);
        }

        protected abstract bool NavigateToContentsEntryCore(ResourceContentsEntry entry, ResourceDisplayNavigationSettings settings);

        public bool NavigateToDisplayArticle(ResourceDisplayArticle article)
        {
            return NavigateToDisplayArticle(article, null);
        }

        public bool NavigateToDisplayArticle(ResourceDisplayArticle article, ResourceDisplayNavigationSettings settings)
        {
            VerifyAccess();
            VerifyNotDisposed();

            if (article == null)
                throw new ArgumentNullException("article");

            ResourceUtility.VerifyArgumentResource(article.Resource, m_resource, "article");

            return NavigateAndRaiseEvents(() => NavigateToDisplayArticleCore(article, settings), settings);
        }

        protected abstract bool NavigateToDisplayArticleCore(ResourceDisplayArticle article, ResourceDisplayNavigationSettings settings);

        public bool NavigateToMilestoneRange(ResourceMilestoneRange range)
        {
            return NavigateToMilestoneRange(range, null, null);
        }

        public bool NavigateToMilestoneRange(ResourceMilestoneRange range, ResourceDisplayNavigationSettings settings)
        {
            return NavigateToMilestoneRange(range, null, settings);
        }

        /// <summary>
        /// The position is optional; it is checked against the resource only when given. The
        /// shorter overloads pass null for both position and settings, and all of them reach the
        /// three-argument Core method.
        /// </summary>
        public bool NavigateToMilestoneRange(ResourceMilestoneRange range, ResourcePosition position, ResourceDisplayNavigationSettings settings)
        {
            VerifyAccess();
            VerifyNotDisposed();

            if (range == null)
                throw new ArgumentNullException("range");

            ResourceUtility.VerifyArgumentResource(range.Resource, m_resource, "range");

            if (position != null)
                ResourceUtility.VerifyArgumentResource(position.Resource, m_resource, "position");

            return NavigateAndRaiseEvents(() => NavigateToMilestoneRangeCore(range, position, settings), settings);
        }

        protected abstract bool NavigateToMilestoneRangeCore(ResourceMilestoneRange range, ResourceDisplayNavigationSettings settings);
        protected abstract bool NavigateToMilestoneRangeCore(ResourceMilestoneRange range, ResourcePosition position, ResourceDisplayNavigationSettings settings);

        /// <summary>
        /// Navigating is raised before every attempt, but Navigated only when the Core method
        /// returns true. A subscriber may therefore see Navigating with no matching Navigated, and
        /// both events receive the same settings object, which may be null.
        /// </summary>
        private bool NavigateAndRaiseEvents(Func<bool> func, ResourceDisplayNavigationSettings navigationSettings)
        {
            VerifyAccess();
            VerifyNotDisposed();
            
            m_fnNavigating(this, new GenericEventArgs<ResourceDisplayNavigationSettings>(navigationSettings));

            bool bResult = func();
            if (bResult)
                m_fnNavigated(this, new GenericEventArgs<ResourceDisplayNavigationSettings>(navigationSettings));

            return bResult;
        }

        /// <summary>
        /// In the base class this always returns false, because CanNavigateToDisplayCore and
        /// NavigateToDisplayCore both return false until overridden.
        /// </summary>
        public bool CanNavigateToDisplay(ResourceDisplay display)
        {
            VerifyAccess();
            VerifyNotDisposed();

            if (display == null)
                throw new ArgumentNullException("display");

            return CanNavigateToDisplayCore(display);
        }

        protected virtual bool CanNavigateToDisplayCore(ResourceDisplay display)
        {
            return false;
        }

        public bool NavigateToDisplay(ResourceDisplay display)
        {
            return NavigateToDisplay(display, null);
        }

        public bool NavigateToDisplay(ResourceDisplay display, ResourceDisplayNavigationSettings settings)
        {
            VerifyAccess();
            VerifyNotDisposed();

            if (display == null)
                throw new ArgumentNullException("display");

            return NavigateAndRaiseEvents(() => NavigateToDisplayCore(display, settings), settings);
        }

        protected virtual bool NavigateToDisplayCore(ResourceDisplay display, ResourceDisplayNavigationSettings settings)
        {
            return false;
        }

        /// <summary>
        /// Unlike the other navigation methods, this one does not compare the range's resource with
        /// this display's resource, and it always passes a new settings object instead of null.
        /// </summary>
        public bool NavigateToTextRange(ResourceTextRange textRange)
        {
            VerifyAccess();
            VerifyNotDisposed();

            if (textRange == null)
                throw new ArgumentNullException("textRange");

            return NavigateAndRaiseEvents(() => NavigateToTextRangeCore(textRange), new ResourceDisplayNavigationSettings());
        }

        protected virtual bool NavigateToTextRangeCore(ResourceTextRange textRange)
        {
            return false;
        }

        /// <summary>
        /// Selecting a range goes straight to the Core method; it raises neither Navigating nor
        /// Navigated.
        /// </summary>
        public bool SelectTextRange(ResourceTextRange textRange)
        {
            VerifyAccess();
            VerifyNotDisposed();

            if (textRange == null)
                throw new ArgumentNullException("textRange");

            return SelectTextRangeCore(textRange);
        }

        protected virtual bool SelectTextRangeCore(ResourceTextRange textRange)
        {
            return false;
        }

        /// <summary>
        /// Validates the index the same way GetCurrentMilestones does; the base Core method does
        /// nothing.
        /// </summary>
        public void SetActiveMilestoneIndex(ResourceMilestoneIndex index)
        {
            VerifyAccess();
            VerifyNotDisposed();

            if (index == null)
                throw new ArgumentNullException("index");

            ResourceUtility.VerifyArgumentResource(index.Resource, m_resource, "index");

            SetActiveMilestoneIndexCore(index);
        }

        protected virtual void SetActiveMilestoneIndexCore(ResourceMilestoneIndex index)
        {
        }

        /// <summary>
        /// Subclasses can override this to return a richer work state; the worker is attached to it
        /// in FindAsync before the work starts.
        /// </summary>
        protected virtual ResourceFindWorkState CreateFindWorkState(string strFindText, TextDirection direction)
        {
            return new ResourceFindWorkState(strFindText, direction);
        }

        /// <summary>
        /// Each find needs a distinct, non-null user state that is not already in use; that object
        /// is the key for CancelAsync and is handed back in FindCompleted. The worker is registered
        /// in the dictionary before RunWorkerAsync, so CancelAsync works at once. FindAsyncCore
        /// then runs on a thread-pool thread.
        /// </summary>
        public void FindAsync(string strText, TextDirection direction, object objUserState)
        {
            VerifyAccess();
            VerifyNotDisposed();

            if (strText == null)
                throw new ArgumentNullException("strText");

            if (objUserState == null)
                throw new ArgumentNullException("objUserState");

            if (m_dictAsyncWork.ContainsKey(objUserState))
                throw new InvalidOperationException("User state is already being used to run async work.");

            var workState = CreateFindWorkState(strText, direction);
            var worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            workState.Worker = worker;
            m_dictAsyncWork.Add(objUserState, worker);

            worker.DoWork += WorkerFind_DoWork;
            worker.RunWorkerCompleted += WorkerFind_RunWorkerCompleted;
            worker.RunWorkerAsync(workState);
        }

        /// <summary>
        /// The base implementation throws; BackgroundWorker catches that exception and reports it
        /// as e.Error, so FindCompleted is raised with the error and Found set to false.
        /// </summary>
        protected virtual ResourceFindResult FindAsyncCore(ResourceFindWorkState workState)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Runs on the worker thread, so an overriding FindAsyncCore must not touch state tied to
        /// the display's thread.
        /// </summary>
        private void WorkerFind_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = FindAsyncCore((ResourceFindWorkState)e.Argument);
        }

        /// <summary>
        /// Runs where BackgroundWorker posts completion, and VerifyAccess checks that this is the
        /// display's thread. A find that finishes after disposal counts as cancelled, so
        /// OnFindCompleted is skipped but subscribers are still told. e.Result is read only when
        /// there is no error and no cancellation, because reading it in those cases throws. The
        /// using block disposes the worker.
        /// </summary>
        private void WorkerFind_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            VerifyAccess();

            bool bCancelled = e.Cancelled || m_bDisposed;
            ResourceFindResult result;
            bool bFound;

            using (var worker = (BackgroundWorker)sender)
            {
                bFound = false;
                if (e.Error == null && !bCancelled)
                {
                    result = (ResourceFindResult)e.Result;

                    OnFindCompleted(result);

                    bFound = result.Success;
                }

                // Finds the user state by matching the worker reference; First throws if no entry
                // matches.
                var userState = m_dictAsyncWork.First(kvp => kvp.Value.Equals(worker)).Key;

                m_fnFindCompleted.Raise(this,
                    new ResourceFindCompletedEventArgs(e.Error, bCancelled, userState, bFound));
                
                // remove the worker from asyncWork right at the end to ensure that the CancelAsync method
                // can still be called while event subscribers are being notified.
                var bRemoved = m_dictAsyncWork.Remove(userState);
                // Verifies that the entry removed here was present in the dictionary.
                Verify.IsTrue(bRemoved);
            }
        }

        /// <summary>
        /// Throws if no running find uses this user state. CancelAsync on the worker only requests
        /// cancellation, so the completion handler still runs later and removes the entry.
        /// </summary>
        public void CancelAsync(object objUserState)
        {
            VerifyAccess();
            VerifyNotDisposed();

            if (objUserState == null)
                throw new ArgumentNullException("objUserState");

            BackgroundWorker worker;
            if (!m_dictAsyncWork.TryGetValue(objUserState, out worker))
                throw new InvalidOperationException("User state is not being used by any current async work.");

            worker.CancelAsync();
        }

        /// <summary>
        /// The incremental find and inline search members forward to Core methods without access or
        /// disposal checks. The inline search Core methods throw NotSupportedException unless
        /// overridden.
        /// </summary>
        public bool StartIncrementalFind()
        {
            return StartIncrementalFindCore();
        }

        protected virtual bool StartIncrementalFindCore()
        {
            return false;
        }

        public void StopIncrementalFind()
        {
            StopIncrementalFindCore();
        }

        protected virtual void StopIncrementalFindCore()
        {
        }

        public void SetInlineSearchResults(InlineSearchResults inlineSearchResults)
        {
            SetInlineSearchResultsCore(inlineSearchResults);
        }

        protected virtual void SetInlineSearchResultsCore(InlineSearchResults inlineSearchResults)
        {
            throw new NotSupportedException();
        }

        public bool HasInlineSearchResults()
        {
            return HasInlineSearchResultsCore();
        }

        protected virtual bool HasInlineSearchResultsCore()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A display instance can create its control only once; a second call throws even if the
        /// first control has been discarded.
        /// </summary>
        public object CreateControl()
        {
            VerifyAccess();
            VerifyNotDisposed();

            if (m_bControlCreated)
                throw new InvalidOperationException("Resource display control already created for this instance.");

            var control = CreateControlCore();
            m_bControlCreated = true;

            return control;
        }

        protected abstract object CreateControlCore();

        /// <summary>
        /// The On hooks are empty in the base class, so subclasses override only the ones they
        /// need.
        /// </summary>
        protected virtual void OnDisplayAction(ResourceDisplayActionEventArgs e)
        {
        }

        protected virtual void OnFindCompleted(ResourceFindResult result)
        {
        }

        protected virtual void OnTextScriptFontsChanged(ReadOnlyDictionary<TextScript, string> dictFonts)
        {
        }

        protected virtual void OnDynamicTranslationResourceIdChanged(string resourceId)
        {
        }

        protected virtual void OnIsJustificationEnabledChanged(bool bIsJustificationEnabled)
        {
        }

        protected virtual void OnLineSpacingChanged(int lineSpacingPercent)
        {
        }

        protected virtual void OnIsInlineFootnotesEnabledChanged(bool bIsInlineFootnotesEnabled)
        {
        }

        protected virtual void OnUseRedLetterChanged(bool bUseRedLetter)
        {
        }

        protected virtual void OnIsRightToLeftChanged(bool bIsRightToLeft)
        {
        }

        protected virtual void OnIsPaginatedChanged(bool bShouldPaginate)
        {
        }

        protected virtual void OnLayoutEvaluatorChanged(IResourceDisplayColumnLayoutEvaluator evaluator)
        {
        }

        protected virtual void OnResourceAvailabilityEvaluatorChanged(IResourceAvailabilityEvaluator evaluator)
        {
        }

        protected virtual void OnResourceExpandedToggleEvaluatorChanged(IResourceExpandedToggleEvaluator evaluator)
        {
        }

        protected virtual void OnUseSentenceBoundaryDataChanged(bool useSentenceBoundaryData)
        {
        }

        protected virtual void OnVerseBoundaryDataProviderChanged(IResourceVerseBoundaryDataProvider provider)
        {
        }

        protected virtual void OnSelectionChanged()
        {
        }

        protected virtual void OnVisibleRegionChanged()
        {
        }

        protected virtual void OnNavigatedRegionReady()
        {
        }

        protected virtual void OnVisualFiltersChanged()
        {
        }

        protected virtual void OnResourceInterlinearOptionsChanged()
        {
        }


        // application family
        protected virtual void OnApplicationFamilyProviderChanged(IApplicationFamilyProvider provider)
        {
        }

        /// <summary>
        /// Scopes can nest: the depth rises on each call and falls when a scope's end action runs.
        /// Example: two nested scopes and one filter added give depth 2 and set the flag; ending
        /// the inner scope only drops the depth to 1, and ending the outer one drops it to 0,
        /// clears the flag and calls OnVisualFiltersChanged once. The flag is cleared before the
        /// call, so a change made during notification is reported again.
        /// </summary>
        public Scope StartVisualFilterChanges()
        {
            m_nVisualFilterChangeScopeDepth++;
            return Scope.Create(() =>
            {
                if (--m_nVisualFilterChangeScopeDepth == 0 && m_bVisualFiltersChangedInScope)
                {
                    m_bVisualFiltersChangedInScope = false;
                    VisualFiltersChanged();
                }
            });
        }

        /// <summary>
        /// Sets the disposing flag right away, so filter changes are ignored from now on, and
        /// returns a scope whose end action is Dispose.
        /// </summary>
        public Scope StartDisposing()
        {
            VerifyAccess();
            VerifyNotDisposed();

            m_bDisposing = true;
            return Scope.Create(Dispose);
        }

        public bool IsDisposing
        {
            get
            {
                VerifyAccess();
                return m_bDisposing;
            }
        }

        protected bool IsDisposed
        {
            get
            {
                VerifyAccess();
                return m_bDisposed;
            }
        }

        /// <summary>
        /// Handlers are detached before the lists are cleared, so the clearing raises no filter
        /// notifications. Every pending find is then asked to cancel, working over a copy of the
        /// keys.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                if (m_listInlineResourceDisplayPartSet != null)
                    m_listInlineResourceDisplayPartSet.PropertyChanged -= InlineResourceDisplayPartSet_PropertyChanged;

                m_listVisualFilters.CollectionChanged -= VisualFilters_CollectionChanged;
                foreach (var filter in m_listWatchedVisualFilters)
                    filter.Changed -= VisualFilter_Changed;
                
                m_listWatchedVisualFilters.Clear();
                m_listVisualFilters.Clear();

                foreach (var userState in m_dictAsyncWork.Keys.ToList())
                    CancelAsync(userState);

                if (VisualBookmarkView != null)
                    VisualBookmarkView.Dispose();
            }
        }

        /// <summary>
        /// m_bDisposed is set only after Dispose(true), so the CancelAsync calls made during
        /// cleanup still pass VerifyNotDisposed. Dispose does not set the disposing flag; only
        /// StartDisposing does.
        /// </summary>
        public void Dispose()
        {
            VerifyAccess();
            Dispose(true);
            m_bDisposed = true;
            GC.SuppressFinalize(this);
        }

        protected internal void VerifyNotDisposed()
        {
            if (m_bDisposed)
                throw new ObjectDisposedException("Sytato.DigitalLibrary.ResourceDisplay");
        }

        /// <summary>
        /// Keeps m_listWatchedVisualFilters and the Changed subscriptions matching the collection,
        /// and reports a change only if some filter was unhooked or hooked. Move changes nothing,
        /// because the set of filters stays the same.
        /// </summary>
        private void VisualFilters_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            bool bChanged = false;

            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:


                    // For Replace, both OldItems and NewItems are filled, so the old filter is
                    // unhooked and the new one hooked. Adding the same filter twice subscribes it
                    // twice, and each removal undoes one of them.
                    if (e.OldItems != null)
                    {
                        foreach (VisualFilter filter in e.OldItems)
                        {
                            m_listWatchedVisualFilters.Remove(filter);
                            filter.Changed -= VisualFilter_Changed;
                            bChanged = true;
                        }
                    }

                    if (e.NewItems != null)
                    {
                        foreach (VisualFilter filter in e.NewItems)
                        {
                            m_listWatchedVisualFilters.Add(filter);
                            filter.Changed += VisualFilter_Changed;
                            bChanged = true;
                        }
                    }

                    break;

                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    break;

                // Reset carries no item lists, so the watched list is rebuilt from the collection
                // itself. After Clear on a collection that held two filters, both are unhooked,
                // nothing is re-added, and bChanged is true; clearing an empty collection reports
                // no change.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                default:

                    foreach (VisualFilter filter in m_listWatchedVisualFilters)
                    {
                        filter.Changed -= VisualFilter_Changed;
                        bChanged = true;
                    }

                    m_listWatchedVisualFilters.Clear();
                    m_listWatchedVisualFilters.AddRange((IEnumerable<VisualFilter>)sender);

                    foreach (VisualFilter filter in m_listWatchedVisualFilters)
                    {
                        filter.Changed += VisualFilter_Changed;
                        bChanged = true;
                    }

                    break;
            }

            if (bChanged)
                VisualFiltersChanged();
        }

        /// <summary>
        /// Any change inside a watched filter goes through the same scope and disposing rules as
        /// adding or removing filters.
        /// </summary>
        private void VisualFilter_Changed(object sender, EventArgs e)
        {
            VisualFiltersChanged();
        }

        /// <summary>
        /// Only a change to the part set's IsEnabled property counts here; other property changes
        /// on the set are ignored.
        /// </summary>
        private void InlineResourceDisplayPartSet_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (NotifyPropertyChangedUtility.HasChanged(e, ResourceDisplayPartSet.IsEnabledProperty))
                OnResourceInterlinearOptionsChanged();
        }

        /// <summary>
        /// Unlike the set handler, this one reacts to every property change on a single part.
        /// </summary>
        private void ResourceDisplayPartModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnResourceInterlinearOptionsChanged();
        }
    }
}
