namespace Sytato.DigitalLibrary.Resources.Media.Display
{
  using Audio;
  using global::Lorvinix.ResourceViewTracking.Client;
  using Lorvinix;
  using Resources;
  using Resources.Core;
  using RichText;
  using global::Sytato.RichText;
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.IO;
  using System.Linq;
  using System.Threading;
  using Utility;
  using Utility.IfNotNull;
  using Utility.Logging;
  using Utility.Preferences;
  using Utility.Threading;
  using Utility.ViewModels;
  using Utility.Windows;
  using Utility.Windows.Controls;

  /// <summary>
  /// <see cref="ResourceDisplay"/> implementation for <see cref="MediaResource"/>.
  /// </summary>
  [ObjectiveCVisible]
  public sealed class MediaResourceDisplay : ResourceDisplay
  {
    /// <summary>
    /// <para>The length (in characters) of each media article.</para>
    /// </summary>
    /// <remarks>
    /// <para>This value is only used for tracking resource views.</para>
    /// </remarks>
    public const int MediaArticleLength = 10000;

    /// <summary>
    /// <para>Identifies the <see cref="Overview"/> property.</para>
    /// </summary>
    /// <seealso cref="Overview"/>
    public static readonly string OverviewProperty = ExpressionUtility.GetPropertyName<MediaResourceDisplay, OverviewDisplayModel>(x => x.Overview);

    /// <summary>
    /// <para>Identifies the <see cref="CurrentItem"/> property.</para>
    /// </summary>
    /// <seealso cref="CurrentItem"/>
    public static readonly string CurrentItemProperty = ExpressionUtility.GetPropertyName<MediaResourceDisplay, MediaItemDisplayModel>(x => x.CurrentItem);

    /// <summary>
    /// <para>Identifies the <see cref="Items"/> property.</para>
    /// </summary>
    /// <seealso cref="Items"/>
    public static readonly string ItemsProperty = ExpressionUtility.GetPropertyName<MediaResourceDisplay, ReadOnlyCollection<MediaItemDisplayModel>>(x => x.Items);

    /// <summary>
    /// <para>Identifies the <see cref="IsStereo"/> property.</para>
    /// </summary>
    /// <seealso cref="IsStereo"/>
    public static readonly string IsStereoProperty = ExpressionUtility.GetPropertyName<MediaResourceDisplay, bool>(x => x.IsStereo);

    /// <summary>
    /// <para>Identifies the <see cref="StereoscopicState"/> property.</para>
    /// </summary>
    /// <seealso cref="StereoscopicState"/>
    public static readonly string StereoscopicStateProperty = ExpressionUtility.GetPropertyName<MediaResourceDisplay, StereoscopicState>(x => x.StereoscopicState);

    /// <summary>
    /// <para>Log.</para>
    /// </summary>
    private readonly static Logger Log = LogManager.GetLogger("MediaResourceDisplay");

    /// <summary>
    /// <para>Resource.</para>
    /// </summary>
    private readonly LorvinixResource m_resource;

    private readonly ICollection<string> m_listVisitedMediaItems;

    /// <summary>
    /// <para><see cref="AsyncWorkGroup"/> containing asynchronous operations for loading items.</para>
    /// </summary>
    private AsyncWorkGroup m_asyncWorkGroup;

    /// <summary>
    /// The field starts as an empty lambda, so raising it never needs a null check. Removing the
    /// last handler through Delegate.Remove can still leave it null.
    /// </summary>
    private EventHandler m_eventShowFilterBoxRequested = (sender, e) => { };

    /// <summary>
    /// <para>Collection of article display models.</para>
    /// </summary>
    private ReadOnlyCollection<MediaItemDisplayModel> m_collItems;

    /// <summary>
    /// <para>Collection articles.</para>
    /// </summary>
    private ReadOnlyCollection<ResourceDisplayArticle> m_collArticles;

    /// <summary>
    /// <para>Overview model.</para>
    /// </summary>
    private OverviewDisplayModel m_modelOverview;

    /// <summary>
    /// <para>Preferences source.</para>
    /// </summary>
    private PreferencesSource m_preferencesSource;

    /// <summary>
    /// <para>Library catalog.</para>
    /// </summary>
    private LibraryCatalog m_libraryCatalog;

    /// <summary>
    /// <para>Resource view tracker.</para>
    /// </summary>
    private ResourceViewTrackerForSource m_resourceViewTracker;

    /// <summary>
    /// <para>Current article index, or -1 if none.</para>
    /// </summary>
    private int m_nCurrentArticle = 0;

    /// <summary>
    /// <para>Find bar model.</para>
    /// </summary>
    private readonly MediaResourceFindBarModel m_modelFind;

    /// <summary>
    /// <para>Stereoscopic state.</para>
    /// </summary>
    private StereoscopicState m_stateStereoscopic;

    /// <summary>
    /// <para>Initializes a new instance of the <see cref="MediaResourceDisplay"/> class.</para>
    /// </summary>
    /// <param name="resource">
    /// <para>The <see cref="ResourceDisplay.Resource"/> that owns the <see cref="ResourceDisplay"/>.</para>
    /// </param>
    internal MediaResourceDisplay(LorvinixResource resource)
      : base(resource)
    {
      if (resource == null)
      {
        throw new ArgumentNullException("resource");
      }
      m_resource = resource;
      m_asyncWorkGroup = new AsyncWorkGroup();

      // Starting at article 0 means the overview is current until the first navigation.
      m_nCurrentArticle = 0;
      m_listVisitedMediaItems = new HashSet<string>();
      m_modelFind = new MediaResourceFindBarModel();
    }

    #region ResourceDisplay Overrides

    /// <summary>
    ///  <para>Gets the current resource position (or <see langword="null"/> if none).</para>
    /// </summary>
    /// <value>
    ///  <para>The current <see cref="ResourcePosition"/>.</para>
    /// </value>
    public override ResourcePosition CurrentPosition
    {
      get
      {
        // The position always points at character 0 of the current article, because media articles
        // have no inner position.
        return ((LorvinixResourceDisplayArticle) CurrentDisplayArticle).IfNotNull(x => new LorvinixResourcePosition((LorvinixResource) Resource, (uint)x.Article, 0));
      }
    }

    /// <summary>
    /// <para>Gets the current resource contents entry (or <see langword="null"/> if none).</para>
    /// </summary>
    /// <returns>
    /// <para>The current <see cref="ResourceContentsEntry"/>.</para>
    /// </returns>
    public override ResourceContentsEntry CurrentContentsEntry
    {
      get
      {
        return CurrentPosition.IfNotNull(x => x.ContentsEntry);
      }
    }

    /// <summary>
    ///  <para>Gets the current display article (or <see langword="null"/> if none).</para>
    /// </summary>
    /// <value>
    ///  <para>The current <see cref="ResourceDisplayArticle"/>.</para>
    /// </value>
    public override ResourceDisplayArticle CurrentDisplayArticle
    {
      get
      {
        EnsureArticlesLoaded();
        // The index -1 means there is no current article. Any other value must be a valid index
        // into m_collArticles, and the navigation code only ever stores IndexOf results that are
        // not -1, or 0.
        if (m_collArticles == null || m_nCurrentArticle == -1)
        {
          return null;
        }
        return m_collArticles[m_nCurrentArticle];
      }
    }

    #endregion

    /// <summary>
    ///  <para>Gets a value indicating whether the current item is stereo.</para>
    /// </summary>
    public bool IsStereo
    {
      get
      {
        return CurrentItem is StereoDisplayModel;
      }
    }

    /// <summary>
    /// <para>Gets or sets the current stereoscopic state.</para>
    /// </summary>
    public StereoscopicState StereoscopicState
    {
      get
      {
        VerifyAccess();
        return m_stateStereoscopic;
      }
      set
      {
        SetPropertyField(StereoscopicStateProperty, value, ref m_stateStereoscopic);
      }
    }

    /// <summary>
    ///  <para>Gets the current item display model (or <see langword="null"/> if none).</para>
    /// </summary>
    public MediaItemDisplayModel CurrentItem
    {
      get
      {
        EnsureArticlesLoaded();
        // The index -1 is treated as "not the overview" here and would read m_collItems[-2]. Only
        // 0 gives null.
        if (m_nCurrentArticle != 0)
        {
          // Article 0 is the overview and has no item model, so article n maps to m_collItems[n -
          // 1]. For example, with an overview plus three items, article 2 shows m_collItems[1] and
          // article 0 yields null.
          return m_collItems[m_nCurrentArticle - 1];
        }
        return null;
      }
    }

    /// <summary>
    /// <para>Gets a collection of unique media ids that have been visited in the course of this session.</para>
    /// </summary>
    public ICollection<string> VisitedMediaItems
    {
      get
      {
        // When every item has been visited, the set is emptied on read, so a full pass through all
        // items starts a new round. This getter reads m_collItems without loading articles, so
        // they must already be loaded before it is called.
        if ( m_listVisitedMediaItems.Count == m_collItems.Count )
        {
          m_listVisitedMediaItems.Clear();
        }
        return m_listVisitedMediaItems;
      }
    }

    /// <summary>
    ///  <para>Gets the overview display model for the resource.</para>
    /// </summary>
    public OverviewDisplayModel Overview
    {
      get
      {
        EnsureArticlesLoaded();
        return m_modelOverview;
      }
    }

    /// <summary>
    ///  <para>Gets a collection of <see cref="MediaItemDisplayModel"/> objects for each <see cref="MediaItem"/> displayed by the resource.</para>
    /// </summary>
    public ReadOnlyCollection<MediaItemDisplayModel> Items
    {
      get
      {
        EnsureArticlesLoaded();
        return m_collItems;
      }
    }

    /// <summary>
    ///  <para>Gets a <see cref="Behavior"/> to navigate to the overview article.</para>
    /// </summary>
    public Behavior NavigateToOverviewBehavior
    {
      get { return new Behavior(NavigateToOverview, CanNavigateToOverview); }
    }

    /// <summary>
    ///  <para>Determines if <see cref="NavigateToOverview"/> can execute.</para>
    /// </summary>
    /// <returns>
    ///  <para><see langword="true" /> if the command can execute, otherwise <see langword="false" />.</para>
    /// </returns>
    public bool CanNavigateToOverview()
    {
      return CurrentItem != null;
    }

    /// <summary>
    /// <para>Navigates to the overview article (<see cref="Overview"/>).</para>
    /// </summary>
    private void NavigateToOverview()
    {
      if (CanNavigateToOverview())
      {
        // While a filter is active, this asks the view to show the filter box instead of leaving
        // the item. Navigation to the overview happens only when the filter text is empty.
        if (!Overview.FilterText.IsNullOrEmpty())
        {
          EventHandlerUtility.Raise(m_eventShowFilterBoxRequested, this);
          return;
        }

        NavigateToDisplayArticle(Overview.Article);
      }
    }

    /// <summary>
    /// <para>Event raised when resource requests display of the filter box.</para>
    /// </summary>
    public event EventHandler ShowFilterBoxRequested
    {
      add
      {
        EventHandler eventHandlerPrev;
        // Handlers are added with a compare-and-swap loop: if another thread replaced the delegate
        // between the read and the exchange, the loop retries with the newer value, so no
        // subscription is lost. The same pattern is used by every event in this class.
        EventHandler eventHandlerOld = m_eventShowFilterBoxRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler)Delegate.Combine(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventShowFilterBoxRequested, eventHandlerCombined, eventHandlerPrev);
        } while(eventHandlerOld != eventHandlerPrev);
      }
      remove
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventShowFilterBoxRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler)Delegate.Remove(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventShowFilterBoxRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
    }

    private EventHandler<CopyRequestEventArgs> m_eventCanCopyRequested = (sender, e) => { };

    /// <summary>
    ///  <para>Gets a <see cref="Behavior"/> to copy the entire resource to the clipboard.</para>
    /// </summary>
    public Behavior CopyBehavior
    {
      get { return new Behavior(Copy, CanCopy); }
    }

    /// <summary>
    ///  <para>Determines if <see cref="Copy"/> can execute.</para>
    /// </summary>
    /// <returns>
    ///  <para><see langword="true" /> if the command can execute, otherwise <see langword="false" />.</para>
    /// </returns>
    public bool CanCopy()
    {
      bool bCanCopy = false;
      // Before articles are loaded this returns false without asking any handler. Otherwise the
      // answer is whatever the last handler leaves in e.CanCopy, and with no subscribers it stays
      // at the event args default.
      if (m_collArticles != null)
      {
        CopyRequestEventArgs e = new CopyRequestEventArgs();
        m_eventCanCopyRequested(this, e);
        bCanCopy = e.CanCopy;
      }
      return bCanCopy;
    }

    private EventHandler m_eventCopyRequested = (sender, e) => { };

    /// <summary>
    ///  <para>Occurs when the resource asks whether it can be copied to the clipboard.</para>
    /// </summary>
    internal event EventHandler<CopyRequestEventArgs> CanCopyRequested
    {
      add
      {
        EventHandler<CopyRequestEventArgs> eventHandlerPrev;
        EventHandler<CopyRequestEventArgs> eventHandlerOld = m_eventCanCopyRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler<CopyRequestEventArgs> eventHandlerCombined = (EventHandler<CopyRequestEventArgs>)Delegate.Combine(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventCanCopyRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
      remove
      {
        EventHandler<CopyRequestEventArgs> eventHandlerPrev;
        EventHandler<CopyRequestEventArgs> eventHandlerOld = m_eventCanCopyRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler<CopyRequestEventArgs> eventHandlerCombined = (EventHandler<CopyRequestEventArgs>)Delegate.Remove(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventCanCopyRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
    }

    /// <summary>
    /// <para>Copies the entire resource to the clipboard.</para>
    /// </summary>
    public void Copy()
    {
      if (CanCopy())
      {
        m_eventCopyRequested(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// <para>Occurs when the resource is requested to copy itself to the clipboard.</para>
    /// </summary>
    internal event EventHandler CopyRequested
    {
      add
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventCopyRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler)Delegate.Combine(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventCopyRequested, eventHandlerCombined, eventHandlerPrev);
        }
        while (eventHandlerOld != eventHandlerPrev);
      }
      remove
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventCopyRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler) Delegate.Remove(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventCopyRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
    }

    private EventHandler<NonCopyExportRequestEventArgs> m_eventCanNonCopyExportRequested = (sender, e) => { };

    /// <summary>
    ///  <para>Occurs when the resource asks whether it can be non copy exported.</para>
    /// </summary>
    internal event EventHandler<NonCopyExportRequestEventArgs> CanNonCopyExportRequested
    {
      add
      {
        EventHandler<NonCopyExportRequestEventArgs> eventHandlerPrev;
        EventHandler<NonCopyExportRequestEventArgs> eventHandlerOld = m_eventCanNonCopyExportRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler<NonCopyExportRequestEventArgs> eventHandlerCombined = (EventHandler<NonCopyExportRequestEventArgs>)Delegate.Combine(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventCanNonCopyExportRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
      remove
      {
        EventHandler<NonCopyExportRequestEventArgs> eventHandlerPrev;
        EventHandler<NonCopyExportRequestEventArgs> eventHandlerOld = m_eventCanNonCopyExportRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler<NonCopyExportRequestEventArgs> eventHandlerCombined = (EventHandler<NonCopyExportRequestEventArgs>)Delegate.Remove(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventCanNonCopyExportRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
    }

    /// <summary>
    ///  <para>Gets a <see cref="Behavior"/> to save the resource to disk.</para>
    /// </summary>
    public Behavior SaveAsBehavior
    {
      get { return new Behavior(SaveAs, CanNonCopyExport); }
    }

    /// <summary>
    /// <para>Saves the resource to disk.</para>
    /// </summary>
    public void SaveAs()
    {
      if (CanNonCopyExport())
      {
        m_eventSaveAsRequested(this, EventArgs.Empty);
      }
    }

    private EventHandler m_eventSaveAsRequested = (sender, e) => { };

    /// <summary>
    ///  <para>Occurs when the resource is requested to save itself to disk.</para>
    /// </summary>
    internal event EventHandler SaveAsRequested
    {
      add
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventSaveAsRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler)Delegate.Combine(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventSaveAsRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
      remove
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventSaveAsRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler) Delegate.Remove(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventSaveAsRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
    }

    /// <summary>
    ///  <para>Gets a <see cref="Behavior"/> to print the resource.</para>
    /// </summary>
    public Behavior PrintBehavior
    {
      get { return new Behavior(Print, CanNonCopyExport); }
    }

    /// <summary>
    /// <para>Prints the resource.</para>
    /// </summary>
    public void Print()
    {
      if (CanNonCopyExport())
      {
        m_eventPrintRequested(this, EventArgs.Empty);
      }
    }

    private EventHandler m_eventPrintRequested = (sender, e) => { };

    /// <summary>
    ///  <para>Occurs when the resource is requested to print itself.</para>
    /// </summary>
    internal event EventHandler PrintRequested
    {
      add
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventPrintRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler)Delegate.Combine(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventPrintRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
      remove
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventPrintRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler) Delegate.Remove(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventPrintRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
    }

    /// <summary>
    ///  <para>Gets a <see cref="Behavior"/> to print the resource.</para>
    /// </summary>
    public Behavior PrintDocumentBehavior
    {
      get { return new Behavior(PrintDocument, CanNonCopyExport); }
    }

    /// <summary>
    /// <para>Prints the resource.</para>
    /// </summary>
    public void PrintDocument()
    {
      if (CanNonCopyExport())
      {
        m_eventPrintDocumentRequested(this, EventArgs.Empty);
      }
    }

    private EventHandler m_eventPrintDocumentRequested = (sender, e) => { };

    /// <summary>
    ///  <para>Occurs when the resource is requested to print itself.</para>
    /// </summary>
    internal event EventHandler PrintDocumentRequested
    {
      add
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventPrintDocumentRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler)Delegate.Combine(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventPrintDocumentRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
      remove
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventPrintDocumentRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler) Delegate.Remove(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventPrintDocumentRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
    }

    /// <summary>
    ///  <para>Gets a <see cref="Behavior"/> to send to Proclaim.</para>
    /// </summary>
    public Behavior SendToProclaimBehavior
    {
      get { return new Behavior(SendToProclaim, CanSendToProclaim); }
    }

    /// <summary>
    ///  <para>Gets a <see cref="Behavior"/> to send to PowerPoint.</para>
    /// </summary>
    public Behavior SendToPowerPointBehavior
    {
      get { return new Behavior(SendToPowerPoint, CanNonCopyExport); }
    }

    /// <summary>
    /// <para>Sends to Proclaim.</para>
    /// </summary>
    public void SendToProclaim()
    {
      if (CanSendToProclaim())
      {
        m_eventSendToProclaimRequested(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// <para>
    ///   Sends to PowerPoint.
    /// </para>
    /// </summary>
    public void SendToPowerPoint()
    {
      if ( CanNonCopyExport() )
      {
        m_eventSendToPowerPointRequested( this, EventArgs.Empty );
      }
    }

    private EventHandler m_eventSendToProclaimRequested = (sender, e) => { };

    /// <summary>
    ///  <para>Occurs when the resource is requested to send itself to Proclaim.</para>
    /// </summary>
    internal event EventHandler SendToProclaimRequested
    {
      add
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventSendToProclaimRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler)Delegate.Combine(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventSendToProclaimRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
      remove
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventSendToProclaimRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler) Delegate.Remove(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventSendToProclaimRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
    }

    private EventHandler m_eventSendToPowerPointRequested = (sender, e) => { };

    /// <summary>
    /// <para>
    ///   Occurs when the resource is requested to send itself to PowerPoint.
    /// </para>
    /// </summary>
    internal event EventHandler SendToPowerPointRequested
    {
      add
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventSendToPowerPointRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler)Delegate.Combine( eventHandlerPrev, value );
          eventHandlerOld = Interlocked.CompareExchange( ref m_eventSendToPowerPointRequested, eventHandlerCombined, eventHandlerPrev );
        } while ( eventHandlerOld != eventHandlerPrev );
      }
      remove
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventSendToPowerPointRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler)Delegate.Remove( eventHandlerPrev, value );
          eventHandlerOld = Interlocked.CompareExchange( ref m_eventSendToPowerPointRequested, eventHandlerCombined, eventHandlerPrev );
        } while ( eventHandlerOld != eventHandlerPrev );
      }
    }

    /// <summary>
    /// <para>Sets the preferences source.</para>
    /// </summary>
    /// <param name="preferencesSource">
    /// <para>The <see cref="PreferencesSource"/>.</para>
    /// </param>
    public void SetPreferencesSource(PreferencesSource preferencesSource)
    {
      m_preferencesSource = preferencesSource;
    }

    /// <summary>
    /// <para>Sets the library catalog.</para>
    /// </summary>
    /// <param name="libraryCatalog">
    /// <para>The <see cref="LibraryCatalog"/>.</para>
    /// </param>
    public void SetLibraryCatalog(LibraryCatalog libraryCatalog)
    {
      m_libraryCatalog = libraryCatalog;
    }

    /// <summary>
    /// <para>Sets the resource view tracker.</para>
    /// </summary>
    /// <param name="resourceViewTracker">
    /// <para>The <see cref="ResourceViewTrackerForSource"/>.</para>
    /// </param>
    public void SetResourceViewTracker(ResourceViewTrackerForSource resourceViewTracker)
    {
      m_resourceViewTracker = resourceViewTracker;
    }

    /// <summary>
    ///  <para>Determines if the resource can be non copy exported.</para>
    /// </summary>
    /// <returns>
    ///  <para>true if the resource can be non copy exported. otherwise, false.</para>
    /// </returns>
    public bool CanNonCopyExport()
    {
      bool bCanNonCopyExport = false;
      // This uses the same rule as CanCopy. It returns false until articles are loaded, and then
      // the subscribers decide through e.CanNonCopyExport. Save, print, PowerPoint and Proclaim
      // all share this gate.
      if (m_collArticles != null)
      {
        NonCopyExportRequestEventArgs e = new NonCopyExportRequestEventArgs();
        m_eventCanNonCopyExportRequested(this, e);
        bCanNonCopyExport = e.CanNonCopyExport;
      }
      return bCanNonCopyExport;
    }

    /// <summary>
    ///  <para>Determines if the resource can be sent to Proclaim.</para>
    /// </summary>
    /// <returns>
    ///  <para>true if the resource can be sent to Proclaim. otherwise, false.</para>
    /// </returns>
    public bool CanSendToProclaim()
    {
      return CanNonCopyExport();
    }

    /// <summary>
    ///  <para>Gets a <see cref="Behavior"/> to zoom to fit.</para>
    /// </summary>
    public Behavior ZoomFitBehavior
    {
      get
      {
        return new Behavior(ZoomFit, CanZoomFit);
      }
    }

    /// <summary>
    /// <para>Toggles zoom fit.</para>
    /// </summary>
    public void ZoomFit()
    {
      // This is raised with no guard of its own. Callers going through ZoomFitBehavior are gated
      // by CanZoomFit, but direct calls are not.
      m_eventZoomFitRequested(this, EventArgs.Empty);
    }

    /// <summary>
    ///  <para>Determines if <see cref="ZoomFit"/> can execute.</para>
    /// </summary>
    /// <returns>
    ///  <para>true if the current item can be zoomed. otherwise, false.</para>
    /// </returns>
    public bool CanZoomFit()
    {
      // Zoom fit is offered exactly when actual-size zoom is, so both depend on the current item.
      return CanZoomActualSize();
    }

    private EventHandler m_eventZoomFitRequested = (sender, e) => { };

    /// <summary>
    /// <para>Occurs when the resource is requested to zoom fit.</para>
    /// </summary>
    internal event EventHandler ZoomFitRequested
    {
      add
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventZoomFitRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler)Delegate.Combine(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventZoomFitRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
      remove
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventZoomFitRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler) Delegate.Remove(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventZoomFitRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
    }

    /// <summary>
    ///  <para>Gets a <see cref="Behavior"/> to zoom to actual size.</para>
    /// </summary>
    public Behavior ZoomActualSizeBehavior
    {
      get
      {
        return new Behavior(ZoomActualSize, CanZoomActualSize);
      }
    }

    /// <summary>
    /// <para>Toggles ZoomActualSize.</para>
    /// </summary>
    public void ZoomActualSize()
    {
      m_eventZoomActualSizeRequested(this, EventArgs.Empty);
    }

    /// <summary>
    ///  <para>Determines if <see cref="ZoomActualSize"/> can execute.</para>
    /// </summary>
    /// <returns>
    ///  <para>true if the current item can be zoomed to actual size. otherwise, false.</para>
    /// </returns>
    public bool CanZoomActualSize()
    {
      // This is false on the overview, because CurrentItem is null there.
      return CurrentItem != null && CurrentItem.CanZoomActualSize();
    }

    private EventHandler m_eventZoomActualSizeRequested = (sender, e) => { };

    /// <summary>
    /// <para>Occurs when the resource is requested to ZoomActualSize.</para>
    /// </summary>
    internal event EventHandler ZoomActualSizeRequested
    {
      add
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventZoomActualSizeRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler)Delegate.Combine(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventZoomActualSizeRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
      remove
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventZoomActualSizeRequested;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler) Delegate.Remove(eventHandlerPrev, value);
          eventHandlerOld = Interlocked.CompareExchange(ref m_eventZoomActualSizeRequested, eventHandlerCombined, eventHandlerPrev);
        } while (eventHandlerOld != eventHandlerPrev);
      }
    }

    /// <summary>
    /// <para>Toggles whether videos are playing or paused.</para>
    /// </summary>
    public void ToggleVideo()
    {
      m_eventToggleVideoButton( this, EventArgs.Empty );
    }

    private EventHandler m_eventToggleVideoButton = (sender, e) => { };

    /// <summary>
    /// <para>Occurs when the resource is requested to play or pause a video.</para>
    /// </summary>
    internal event EventHandler ToggleVideoButton
    {
      add
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventToggleVideoButton;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler)Delegate.Combine( eventHandlerPrev, value );
          eventHandlerOld = Interlocked.CompareExchange( ref m_eventToggleVideoButton, eventHandlerCombined, eventHandlerPrev );
        } while ( eventHandlerOld != eventHandlerPrev );
      }
      remove
      {
        EventHandler eventHandlerPrev;
        EventHandler eventHandlerOld = m_eventToggleVideoButton;
        do
        {
          eventHandlerPrev = eventHandlerOld;
          EventHandler eventHandlerCombined = (EventHandler)Delegate.Remove( eventHandlerPrev, value );
          eventHandlerOld = Interlocked.CompareExchange( ref m_eventToggleVideoButton, eventHandlerCombined, eventHandlerPrev );
        } while ( eventHandlerOld != eventHandlerPrev );
      }
    }

    /// <summary>
    /// <para>Gets or sets a function that returns a path to a thumbnail from the remote source.</para>
    /// </summary>
    public Func<string, byte[]> DefaultThumbnailSource { get; set;}

    /// <summary>
    /// <para>Gets or sets a function that returns reading rate for <see cref="MediaType.AudioBook"/> playback.</para>
    /// </summary>
    public Func<double> GetAudioBookReadingRate { get; set; }

    /// <summary>
    /// <para>Gets or sets an action that sets reading rate for <see cref="MediaType.AudioBook"/> playback.</para>
    /// </summary>
    public Action<double> SetAudioBookReadingRate { get; set;}

    /// <summary>
    /// <para>Gets or sets a value indicating whether to cache media when the media is loaded.</para>
    /// </summary>
    public bool IsMediaCachingEnabled { get; set; }

    /// <summary>
    /// <para>Gets a value indicating whether continuous playback is allowed.</para>
    /// </summary>
    public bool IsContinuousPlaybackEnabled
    {
      get
      {
        // The answer is recomputed on every read from the catalog and resource id. The catalog may
        // still be null if SetLibraryCatalog was not called.
        return AudioUtility.AllowContinuousPlayback(m_libraryCatalog, Resource.ResourceId);
      }
    }

    /// <summary>
    /// <para>Gets or sets a value indicating whether continuous playback is being used for media playback.</para>
    /// </summary>
    public bool IsContinuingPlayback { get; set; }

    /// <summary>
    /// <para>Tracks that a particular portion of the resource has been viewed.</para>
    /// </summary>
    /// <param name="articleIndex">
    /// <para>The start index of the view range in the resource.</para>
    /// </param>
    /// <param name="start">
    /// <para>The start index of the view range in the article, with 0 being the first character in the article.</para>
    /// </param>
    /// <param name="end">
    /// <para>The end index of the view range in the article, with <see cref="MediaArticleLength"/> being the last character in the article.</para>
    /// </param>
    public void TrackResourceView(int articleIndex, int start = 0, int end = MediaArticleLength)
    {
      // Tracking is skipped entirely until SetResourceViewTracker has supplied a tracker, so calls
      // made before that are lost rather than queued.
      if ( m_resourceViewTracker != null )
      {
        TrackedResourceInfo resourceInfo = new TrackedResourceInfo(Resource.ResourceId, Resource.Version);
        // Each article owns a fixed block of MediaArticleLength characters in the tracked
        // resource, so segments from different articles never overlap. For example, article 3 with
        // start 2000 and end 5000 marks offset 32000 with length 3000. The default arguments mark
        // the whole block.
        TrackedSegmentInfo tracking = new TrackedSegmentInfo(articleIndex * MediaArticleLength + start, end - start);
        m_resourceViewTracker.MarkSegmentAsRead(resourceInfo, tracking);
      }
    }

    /// <summary>
    /// <para>Gets the <see cref="AsyncWorkGroup"/>.</para>
    /// </summary>
    /// <value>
    /// <para>The <see cref="AsyncWorkGroup"/>.</para>
    /// </value>
    internal AsyncWorkGroup AsyncWorkGroup
    {
      get
      {
        // This throws once the display is disposed, so loaders cannot queue work on a disposed
        // group.
        VerifyNotDisposed();
        return m_asyncWorkGroup;
      }
    }

    #region ResourceDisplay Overrides

    /// <summary>
    ///  <para>Gets the current milestones given a milestone index.</para>
    /// </summary>
    /// <param name="index">
    ///  <para>A <see cref="ResourceMilestoneIndex"/>.</para>
    /// </param>
    /// <returns>
    ///  <para>The requested <see cref="ResourceMilestoneRange"/>.</para>
    /// </returns>
    protected override ResourceMilestoneRange GetCurrentMilestonesCore(ResourceMilestoneIndex index)
    {
      // With no articles loaded there is no position to look up, so the result is null.
      ResourceMilestone milestone = null;
      if (m_collArticles != null)
      {
        milestone = index.GetMilestoneAtPosition(CurrentPosition);
      }
      return milestone.IfNotNull(index.CreateMilestoneRange);
    }

    /// <summary>
    ///  <para>Navigates to the appropriate position.</para>
    /// </summary>
    /// <param name="position">
    ///  <para>The new position.</para>
    /// </param>
    /// <param name="settings">
    ///  <para>Navigation settings.</para>
    /// </param>
    /// <returns>
    ///  <para>true if the navigation should be recorded in history. otherwise, false.</para>
    /// </returns>
    protected override bool NavigateToPositionCore(ResourcePosition position, ResourceDisplayNavigationSettings settings)
    {
      if (position == null)
      {
        throw new ArgumentNullException("position");
      }
      EnsureArticlesLoaded();
      // The property-change notification is built up as a list, so it is raised once, after
      // m_nCurrentArticle is updated. Handlers that read CurrentItem therefore already see the new
      // item.
      if (CurrentPosition != position)
      {
        List<string> listChangedProperties = new List<string>() { CurrentPositionProperty, CurrentMilestonesProperty };
        // The article index is only recomputed when the contents entry changes. A position change
        // within the same entry raises only the position and milestone notifications.
        if (CurrentContentsEntry != position.ContentsEntry)
        {
          listChangedProperties.Add(CurrentContentsEntryProperty);
          // The index in m_collArticles doubles as the current-article index. It is 0 for the
          // overview and n + 1 for item n.
          int nArticle = m_collArticles.IndexOf(position.DisplayArticle);
          if (nArticle == -1)
          {
            // If for some reason the desired article was not found, go to the first article so that we aren't
            // in some bizarre state where we have an actual position for a document, but we don't actually
            // have an article index to go with that position.
            Log.Warn("Attempted navigation to article -1 ({0}). Navigating to overview instead.", position.DisplayArticle.SaveToString());
            // Falling back to article 0 keeps m_nCurrentArticle and the reported position
            // consistent. The overview always exists because LoadArticles verifies it.
            position = m_collArticles[0].Position;
            nArticle = 0;
          }
          if (m_nCurrentArticle != nArticle)
          {
            Log.Info("Navigating from article {0} to {1} (Display Article: {2})", m_nCurrentArticle, nArticle, position.DisplayArticle.SaveToString());
            m_nCurrentArticle = nArticle;
            listChangedProperties.Add(CurrentDisplayArticleProperty);
            listChangedProperties.Add(CurrentItemProperty);
            listChangedProperties.Add(IsStereoProperty);

            if (CurrentItem != null)
            {
              // This is a HashSet, so returning to an item adds nothing. The overview (CurrentItem
              // null) is never recorded.
              m_listVisitedMediaItems.Add(CurrentItem.MediaId);
            }
          }
        }
        RaisePropertyChanged(listChangedProperties.ToArray());
        // Returning true asks for the navigation to be recorded in history. A position equal to
        // the current one returns false and raises nothing.
        return true;
      }
      return false;
    }

    /// <summary>
    ///  <para>Navigates to the given contents entry.</para>
    /// </summary>
    /// <param name="entry">
    ///  <para>The contents entry.</para>
    /// </param>
    /// <param name="settings">
    ///  <para>Navigation settings.</para>
    /// </param>
    /// <returns>
    ///  <para>true if the navigation should be recorded in history. otherwise, false.</para>
    /// </returns>
    protected override bool NavigateToContentsEntryCore(ResourceContentsEntry entry, ResourceDisplayNavigationSettings settings)
    {
      return NavigateToPositionCore(entry.Position, settings);
    }

    /// <summary>
    ///  <para>Navigates to the given display article.</para>
    /// </summary>
    /// <param name="article">
    ///  <para>The display article.</para>
    /// </param>
    /// <param name="settings">
    ///  <para>Navigation settings.</para>
    /// </param>
    /// <returns>
    ///  <para>true if the navigation should be recorded in history. otherwise, false.</para>
    /// </returns>
    protected override bool NavigateToDisplayArticleCore(ResourceDisplayArticle article, ResourceDisplayNavigationSettings settings)
    {
      return NavigateToPositionCore(article.Position, settings);
    }

    /// <summary>
    /// <para>Navigates to the given milestone range.</para>
    /// </summary>
    /// <param name="range">
    /// <para>The milestone range.</para>
    /// </param>
    /// <param name="settings">
    /// <para>Navigation settings.</para>
    /// </param>
    /// <returns>
    /// <para>true if the navigation should be recorded in history; otherwise, false.</para>
    /// </returns>
    protected override bool NavigateToMilestoneRangeCore(ResourceMilestoneRange range, ResourceDisplayNavigationSettings settings)
    {
      return  NavigateToPositionCore(range.First.Position, settings);
    }

    /// <summary>
    ///  <para>Navigates to the given milestone range.</para>
    /// </summary>
    /// <param name="range">
    ///  <para>The milestone range.</para>
    /// </param>
    /// <param name="position">
    ///  <para>The current position.</para>
    /// </param>
    /// <param name="settings">
    ///  <para>Navigation settings.</para>
    /// </param>
    /// <returns>
    ///  <para>true if the navigation should be recorded in history. otherwise, false.</para>
    /// </returns>
    protected override bool NavigateToMilestoneRangeCore(ResourceMilestoneRange range, ResourcePosition position, ResourceDisplayNavigationSettings settings)
    {
      // An explicit position takes precedence, and the start of the range is used only when none
      // is given.
      return NavigateToPositionCore(position ?? range.First.Position, settings);
    }

    /// <summary>
    ///  <para>Create the <see cref="ResourceDisplayControl"/> representing this resource display.</para>
    /// </summary>
    /// <returns>
    ///  <para>A object whose type is <see cref="ResourceDisplayControl"/> that represents this resource display.</para>
    /// </returns>
    protected override object CreateControlCore()
    {
      return new MediaResourceControl(this);
    }

    /// <summary>
    /// <para>Gets the find bar model.</para>
    /// </summary>
    public override FindBarModel FindBar
    {
      get { return m_modelFind; }
    }

    /// <summary>
    ///  <para>Disposes the <see cref="ResourceDisplay"/>.</para>
    /// </summary>
    /// <param name="bDisposing">
    ///  <para><see langword="true"/> to specify the object has been explicitly disposed; otherwise, <see langword="false"/>.</para>
    /// </param>
    protected override void Dispose(bool bDisposing)
    {
      try
      {
        if (bDisposing)
        {
          // The overview is only disposed together with the items, because both are created in the
          // same load.
          if (m_collItems != null)
          {
            foreach (MediaItemDisplayModel item in m_collItems)
            {
              item.Dispose();
            }
            DisposableUtility.Dispose(ref m_modelOverview);
          }
          DisposableUtility.Dispose(ref m_asyncWorkGroup);
        }
      }
      finally
      {
        // The base class is disposed even if disposing an item throws.
        base.Dispose(bDisposing);
      }
    }

    #endregion

    /// <summary>
    /// <para>Executes a <see cref="ResourceDisplayAction"/>.</para>
    /// </summary>
    /// <param name="collRichText">
    /// <para>The set of <see cref="RichTextElement">RichTextElements</see> associated with the action, or <see langword="null"/> if none.</para>
    /// </param>
    /// <param name="action">
    /// <para>The <see cref="ResourceDisplayAction"/>.</para>
    /// </param>
    internal void ExecuteDisplayAction(ReadOnlyCollection<RichTextElement> collRichText, ResourceDisplayAction action)
    {
      ResourceDisplayActionEventArgs e = new ResourceDisplayActionEventArgs()
      {
        ScreenPoint = MouseUtility.GetWpfCursorPosition(),
        Action = action,
        IsLink = true,
        Region = new ResourceRichTextDisplayRegion(this, collRichText)
      };
      RaiseDisplayAction(e);
    }

    /// <summary>
    /// <para>Loads display articles.</para>
    /// </summary>
    private void LoadArticles()
    {
      List<MediaItemDisplayModel> listItems = new List<MediaItemDisplayModel>();
      List<ResourceDisplayArticle> listArticles = new List<ResourceDisplayArticle>();

      List<MediaMetadata> listMetadata = new List<MediaMetadata>();
      ResourceDisplayArticle articleOverview = Resource.FirstDisplayArticle;
      Verify.IsNotNull(articleOverview);

      listArticles.Add(articleOverview);

      ResourceDisplayArticle article = articleOverview.NextArticle;
      int nItemIndex = 0;
      while (article != null)
      {
        // Every article after the overview must have media metadata. A missing one fails
        // verification and aborts the whole load, leaving the articles unloaded.
        MediaMetadata metadata = m_resource.GetMediaMetadataForDisplayArticle(article, WorkState.None);
        Verify.IsNotNull(metadata);
        listMetadata.Add(metadata);
        listItems.Add(CreateItemDisplay(article, nItemIndex, metadata));
        listArticles.Add(article);

        article = article.NextArticle;
        ++nItemIndex;
      }

      // Grid is the default when no catalog has been set, when the resource has no info, or when
      // the trait is absent.
      bool isGrid = true;
      if ( m_libraryCatalog != null )
      {
        const string contentDisplayModeTrait = "content-display-mode:";
        ResourceInfo? resInfo = m_libraryCatalog.GetResourceInfo( Resource.ResourceId, ResourceField.MediaResourceData );
        if ( resInfo.HasValue )
        {
          string _trait;
          ResourceInfo info = resInfo.Value;
          // Only the first trait with this prefix counts, and the prefix is matched ignoring case.
          // The value after the prefix is compared to "Grid", also ignoring case, so any other
          // value selects the non-grid layout.
          _trait = info.Traits.FirstOrDefault( x => x.StartsWith( contentDisplayModeTrait, StringComparison.InvariantCultureIgnoreCase ) );

          if ( !_trait.IsNullOrEmpty() )
          {
            isGrid = _trait.Substring( contentDisplayModeTrait.Length ).Equals( "Grid", StringComparison.InvariantCultureIgnoreCase );
          }
        }
      }

      // Items and their metadata are built in step: article 0 is the overview, so Skip(1) aligns
      // listArticles[n+1] with listMetadata[n]. Adding an article without metadata, or metadata
      // without an article, would pair thumbnails with the wrong items.
      m_modelOverview = new OverviewDisplayModel(this, articleOverview, listArticles.Skip(1).Select((a, n) => TupleStruct.Create(a, listMetadata[n])).ToList().AsReadOnly(), DefaultThumbnailSource, isGrid);
      m_collItems = listItems.AsReadOnly();
      m_collArticles = listArticles.AsReadOnly();

      // Loading happens lazily from property getters, so this notifies every property derived from
      // the article lists. Bindings that read them before the load then refresh.
      RaisePropertyChanged(CurrentPositionProperty, CurrentDisplayArticleProperty, CurrentContentsEntryProperty, OverviewProperty, CurrentItemProperty, IsStereoProperty, ItemsProperty);
    }

    /// <summary>
    ///  <para>Creates an <see cref="MediaItemDisplayModel"/> for the specified <see cref="ResourceDisplayArticle"/>.</para>
    /// </summary>
    /// <param name="article">
    ///  <para>The given <see cref="ResourceDisplayArticle"/>.</para>
    /// </param>
    /// <param name="nIndex">
    ///  <para>The zero-based index of <paramref name="article"/> in the original collection.</para>
    /// </param>
    /// <param name="metadata">
    ///  <para>The media metadata associated with the given <paramref name="article"/>.</para>
    /// </param>
    /// <returns>
    ///  <para>A <see cref="MediaItemDisplayModel"/> for <paramref name="article"/>.</para>
    /// </returns>
    private MediaItemDisplayModel CreateItemDisplay(ResourceDisplayArticle article, int nIndex, MediaMetadata metadata)
    {
      MediaItemDisplayModel modelItem;
      string strName = metadata.Name;
      // The media type is chosen only by the file extension of metadata.Name, so an empty name is
      // rejected before Path.GetExtension runs.
      Verify.IsTrue(!string.IsNullOrEmpty(strName));

      string strExtension = Path.GetExtension(strName);
      if (MediaResourceUtility.IsSupportedImageExtension(strExtension))
      {
        // An image with stereo info becomes a StereoDisplayModel, which is what IsStereo checks.
        // Otherwise it falls back to a plain image model.
        modelItem = metadata.GetStereoInfo().IfNotNull(x => (MediaItemDisplayModel) new StereoDisplayModel(this, article, nIndex, metadata, x)) ??
                       new ImageDisplayModel(this, article, nIndex, metadata);
      }
      else if (MediaResourceUtility.IsSupportedXpsExtension(strExtension))
      {
        modelItem = new XpsDisplayModel(this, article, nIndex, metadata);
      }
      else if (MediaResourceUtility.IsSupportedVideoExtension(strExtension))
      {
        // Video and audio models receive the preferences source as it stands at load time. Setting
        // it after the articles are loaded has no effect on existing items.
        modelItem = new VideoDisplayModel(this, article, nIndex, metadata, m_preferencesSource);
      }
      else if (MediaResourceUtility.IsSupportedAudioExtension(strExtension))
      {
        modelItem = new AudioDisplayModel(this, article, nIndex, metadata, m_preferencesSource);
      }
      else
      {
        // An unknown extension throws, and that failure propagates out of LoadArticles and out of
        // whichever property first triggered loading.
        throw new InvalidOperationException(string.Format("Article does not contain any media of known types: {0}", article.SaveToString()));
      }
      return modelItem;
    }

    /// <summary>
    /// <para>Ensures that display articles have been loaded.</para>
    /// </summary>
    private void EnsureArticlesLoaded()
    {
      // Loading is keyed on m_collArticles alone. It is assigned last in LoadArticles, so a load
      // that throws partway is retried on the next access.
      if (m_collArticles == null)
      {
        LoadArticles();
      }
    }
  }
}
