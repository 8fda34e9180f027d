/*
 * Backs a text box where the user types comma-separated resource titles, plus a popup list that
 * suggests matching resource list providers. SetDataType or SetDataTypes starts GetVersifiedInfo,
 * which builds the applicable providers and their separators on the thread pool, then switches
 * back to the dispatcher to publish them and re-run matching on any text already typed. Each Text
 * change records the caret by comparing old and new text, then schedules RunSpinWheel through a
 * delayed dispatcher caller. RunSpinWheel ranks providers against the segment under the caret and
 * hands the result to SetListTitles, which decides what the popup lists. SetTextOnChooseResource
 * and DoParsing map the text onto m_collCurrentChosenProviders and commit it to ResourceProvider
 * as one provider or a composite; m_bIsWorking holds off scheduling and parsing while the provider
 * list is being rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Threading;
using ResourceInfo = Sytato.DigitalLibrary.ResourceInfo;
using Sytato.DigitalLibrary.ViewModels.ResourceList;

namespace Sytato.DigitalLibrary.ViewModels
{
    [ObjectiveCVisible]
    public sealed class ResourcePickerViewModel : DataModel, IDisposable
    {
        #region Properties

        /// <summary>
        /// True only once GetVersifiedInfo has published the provider list, which is also where
        /// AllowPopupOpenProperty is raised; before that the window has nothing to list.
        /// </summary>
        public bool AllowPopupOpen { get { return null != m_collAllProvidersIncludingSeparators; } }

        /// <summary>
        /// To be set when we only allow a single datatype for returned providers.
        /// </summary>
        /// <param name="dt"></param>
        public void SetDataType( DataType dt )
        {
            // Checks thread access before replacing the data types that the provider build reads
            // at its start.
            VerifyAccess();
            // A single data type makes GetVersifiedInfo use that type's own group instead of
            // filtering every group.
            m_listDataTypes = ListUtility.CreateReadOnlyCollection( dt );
            // Each change starts a new provider build through the token field that Dispose
            // cancels.
            this.GetVersifiedInfo();
        }
        public void SetDataTypes( IEnumerable<DataType> seqDataTypes )
        {
            VerifyAccess();
            // ToList takes a snapshot, so later changes to the caller's sequence do not reach the
            // build.
            m_listDataTypes = seqDataTypes.ToList().AsReadOnly();
            this.GetVersifiedInfo();
        }

        /// <summary>
        /// To be used by the ListBox for seting the caret index after the Text Property is updated.
        /// </summary>
        public int CaretIndex { get { return m_nCaretIndex; } }

        /// <summary>
        /// To be used by the Window for determining when to reset the CaretIndex
        /// </summary>
        public bool ResetCaretIndex { get; set; }

        /// <summary>
        /// Closed by SetListTitles when nothing is listed and by RunSpinWheel after it picks a sole
        /// exact match; RunSpinWheel only picks automatically while this is true.
        /// </summary>
        public bool IsPopupOpen
        {
            get
            {
                VerifyAccess();
                return m_bIsPopupOpen;
            }
            set
            {
                SetPropertyField( IsPopupOpenProperty, value, ref m_bIsPopupOpen );
            }
        }

        /// <summary>
        /// SetListTitles sets this to the best-ranked spin-wheel match, or to null when the
        /// defaults or nothing are listed.
        /// </summary>
        public ResourceListProvider InitialSelectedResourceListProvider
        {
            get { return m_InitialSelectedResourceListProvider; }
            set { SetPropertyField( InitialSelectedResourceListProviderProperty, value, ref m_InitialSelectedResourceListProvider ); }
        }

        public bool IsProvidersWorking
        {
            get
            {
                VerifyAccess();
                // True while a SetIsWorking scope is held and no titles are shown yet, so the busy
                // state is hidden once any list is visible, even during a rebuild.
                return m_sbIsProvidersWorking.IsSet && ( ListTitles == null || ListTitles.Count == 0 );
            }
        }

        public ReadOnlyCollection<ResourceListProvider> ListTitles
        {
            get
            {
                VerifyAccess();
                return m_collListTitles;
            }

            set
            {
                VerifyAccess();
                // Raises IsProvidersWorking because that value depends on this list being empty;
                // ListTitlesProperty itself is raised by SetListTitles.
                m_collListTitles = value;
                RaisePropertyChanged( IsProvidersWorkingProperty );
            }
        }

        /// <summary>
        /// This should only be set by the window. Changing it automatically changes ListBoxProviders as well.
        /// </summary>
        public ReadOnlyCollection<ResourceListProvider> ResourceListProviders
        {
            set
            {
                VerifyAccess();
                // GetVersifiedInfo only fills m_collDefaultProviders when this was never set, and
                // it looks here for a ResourceListTopProvider to place first.
                m_collDefaultProviders = value;
                // Refreshes the shown list at once, so the new defaults appear if the spin wheel
                // is off.
                SetListTitles();
            }
        }

        /// <summary>
        ///Modeled after the CalculationMethodTreeViewModel. The entire chain of logic works on the basis of scratching
        ///the "Text" field while actual resource can be gettable only inside this property
        /// </summary>
        public ResourceListProvider ResourceProvider
        {
            get
            {
                VerifyAccess();
                return m_resourceProvider;
            }

            private set
            {
                // Null is ignored, so this setter can never clear the provider;
                // SetResourceProvider can.
                VerifyAccess();
                if ( null != value )
                {
                    SetPropertyField( ResourceProviderProperty, value, ref m_resourceProvider );
                    // Writes the field rather than Text, so no caret tracking or spin-wheel run is
                    // triggered by showing the committed title.
                    m_strText = GetTitleFromProvider( m_resourceProvider );
                    RaisePropertyChanged( TextProperty );
                }
            }
        }

        public ResourceListProvider SelectedResourceProvider
        {
            get
            {
                VerifyAccess();
                return m_selectedProvider;
            }
            set
            {
                VerifyAccess();
                // No change notification is raised; GetProviderFromString prefers this over text
                // matching when the text agrees with it.
                m_selectedProvider = value;
            }
        }

        /// <summary>
        /// This should only be used by the window
        /// </summary>
        public string Text
        {
            get
            {
                VerifyAccess();
                return m_strText;
            }

            set
            {
                VerifyAccess();
                // Must run before m_strText is overwritten, because it compares the old text with
                // the new.
                FindCaretIndex( m_strText, value );
                m_strText = value;
                // Sets the field directly, bypassing the UseSpinWheel setter's checks; the setter
                // runs later, inside RunSpinWheel.
                m_bUseSpinWheel = true;

                // While the provider list is being rebuilt nothing is scheduled; the build calls
                // RunSpinWheel itself when it finishes with non-empty text.
                if ( !m_bIsWorking )
                {
                    // Queues RunSpinWheel after the 100 ms delay set in the constructor; while it
                    // is pending, GetProviderFromString ignores the selected provider.
                    m_callerRunSpinWheel.CallSoon();
                }
            }
        }

        public bool UseSpinWheel
        {
            get { return m_bUseSpinWheel; }
            set
            {
                VerifyAccess();
                const bool valueWhenInvalid = false;
                // The requested value is kept only for non-empty text that differs from the
                // committed provider's Title; e.g. Text equal to ResourceProvider.Title forces
                // false.
                if ( !String.IsNullOrEmpty( Text ) && ( ( null == ResourceProvider ) || Text != ResourceProvider.Title ) )
                {
                    SetPropertyField( UseSpinWheelProperty, value, ref m_bUseSpinWheel );
                }
                else
                {
                    SetPropertyField( UseSpinWheelProperty, valueWhenInvalid, ref m_bUseSpinWheel );
                }

                // Every assignment rebuilds ListTitles and re-raises IsProvidersWorking, whether
                // or not the flag changed.
                SetListTitles();
                RaisePropertyChanged( IsProvidersWorkingProperty );
            }
        }

        /// <summary>
        /// Used to clear the provider from outside the class.
        /// </summary>
        public IBehavior ClearProviderBehavior
        {
            get
            {
                // Each get returns a new behavior; running it leaves ResourceProvider as an empty
                // composite rather than null.
                return new Behavior( () => SetResourceProvider( new ResourceListCompositeProvider( new List<ResourceListProvider>() ) ) );
            }
        }
        #endregion

        #region Public Methods

        public ResourcePickerViewModel( LibraryCatalog libraryCatalog, VersifiedResourceManager versifiedResourceManager, Sytato.Utility.Threading.AsyncWorkGroup workGroup )
        {
            m_libraryCatalog = libraryCatalog;
            m_versifiedResourceManager = versifiedResourceManager;
            m_asyncWorkGroup = workGroup;

            // The callback lets IsProvidersWorking be re-raised on this dispatcher when the shared
            // busy flag changes.
            m_sbIsProvidersWorking = new SharedBoolean( this.Dispatcher, () => RaisePropertyChanged( IsProvidersWorkingProperty ) );

            //We don't want to set up default values for m_collSpinWheelTitles or m_bUseSpinWheel because we don't want them notifing the window during construction
            m_collSpinWheelTitles = new List<ResourceListProvider>();
            m_bUseSpinWheel = false;

            // Typing only schedules work; RunSpinWheel runs after the 100 ms delay.
            m_callerRunSpinWheel = new DispatcherCaller( TimeSpan.FromMilliseconds( 100 ), RunSpinWheel );

            // Holds the providers matched to the comma-separated segments of Text, in text order;
            // SetTextOnChooseResource and UpdateCurrentChosenProviders keep it in step.
            m_collCurrentChosenProviders = new List<ResourceListProvider>();

            // Empty until SetDataType(s) is called; while it is empty, SetResourceProvider defers
            // matching the chosen providers.
            m_listDataTypes = ListUtility.CreateReadOnlyCollection<DataType>();
        }

        /// <summary>
        /// Used to change provider by adding a comma into current string at caret position
        /// </summary>
        /// <param name="nCaretIndex"></param>
        public void AddComma( int nCaretIndex )
        {
            // nCaretIndex must lie between 0 and the text length, as string.Insert requires; the
            // field is written directly, so no caret tracking, spin wheel or provider matching
            // follows.
            m_strText = m_strText.Insert( nCaretIndex, "," );
            RaisePropertyChanged( TextProperty );
        }

        public void Dispose()
        {
            // Stops any queued spin-wheel run and the provider build that is in progress.
            m_callerRunSpinWheel.Cancel();
            AsyncWorkTokenUtility.Cancel( ref m_tokenGetVersifiedInfo );
        }

        public void DoParsing( bool bAllowEmptyString )
        {
            if ( m_bIsWorking ) { return; } //There isn't enough info to make the adjustments at this point

            // Commits the chosen providers: exactly one is used as is, and any other count,
            // including zero when an empty string is allowed, is wrapped in a composite.
            if ( m_collCurrentChosenProviders.Count > 0 || bAllowEmptyString == true )
            {
                ResourceProvider = ( 1 == m_collCurrentChosenProviders.Count ) ? m_collCurrentChosenProviders[0] : new ResourceListCompositeProvider( m_collCurrentChosenProviders );
            }
            else
            {
                // With nothing chosen, the typed text is dropped, Text reverts to the committed
                // provider's title, and the chosen list is rebuilt from that title.
                m_strText = GetTitleFromProvider( ResourceProvider );
                RaisePropertyChanged( TextProperty );
                UpdateCurrentChosenProviders();
            }
            // In both cases the spin wheel closes; the UseSpinWheel setter forces false and
            // SetListTitles shows the defaults again.
            m_collSpinWheelTitles = new List<ResourceListProvider>();
            UseSpinWheel = false;
        }

        /// <summary>
        /// This should only be called if the ResourceProvider is changed without calling this class.
        /// </summary>
        public void RefreshText()
        {
            m_strText = GetTitleFromProvider( ResourceProvider );
            RaisePropertyChanged( TextProperty );
        }

        /// <summary>
        /// Callers must dispose the returned scope; GetVersifiedInfo holds one across its whole
        /// run.
        /// </summary>
        public Scope SetIsWorking()
        {
            return m_sbIsProvidersWorking.Set();
        }

        /// <summary>
        /// Sets the ResourceProvider without extra "parsing" work
        /// </summary>
        /// <param name="provider"></param>
        public void SetResourceProvider( ResourceListProvider provider )
        {
            // Unlike the private setter, this accepts null, which leaves Text empty.
            SetPropertyField( ResourceProviderProperty, provider, ref m_resourceProvider );
            m_strText = GetTitleFromProvider( m_resourceProvider );
            RaisePropertyChanged( TextProperty );
            // Matching text to providers needs both data types and a published provider list;
            // otherwise the flag makes the build's completion do it, which happens only if Text is
            // non-empty by then.
            if ( 0 != m_listDataTypes.Count && null != m_collAllProvidersIncludingSeparators )
            {
                UpdateCurrentChosenProviders();
            }
            else
            {
                m_bUpdateCurrentChosenProviders = true;
            }
        }

        /// <summary>
        /// Used by the window so we can convert a selected ResourceProvider into something similar to m_strText.
        /// This also fixes the position of the caret inside the Text field.
        /// </summary>
        public int SetTextOnChooseResource( string strNewText, int nCaretIndex, bool bEndComma, bool bUseSelectedProvider, bool bAllowEmptyString )
        {
            string end = "";

            //this should only happen after a succesful item was placed in a list, and RunSpinWheel should have already been called.
            string strTempEnd = "";
            // If the caret sits before the last comma, only the text up to the next comma after
            // the caret is the segment being chosen, and the remainder is kept in strTempEnd. E.g.
            // "ESV, NIV, KJV" with caret 2 gives head "ESV" and tail " NIV, KJV".
            int nNextComma = strNewText.LastIndexOf( ',' );
            if ( nCaretIndex < ( nNextComma + 1 ) )
            {
                //Then we are basically inserting a comma somewhere in the middle of the text
                nNextComma = strNewText.IndexOf( ',', nCaretIndex );
                strTempEnd = strNewText.Substring( nNextComma + 1 );
                strNewText = strNewText.Substring( 0, nNextComma );
            }

            // Recomputed below as the length of the rebuilt head.
            nCaretIndex = 0;
            string[] arrNewTexts = strNewText.Split( new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries );
            List<string> listNewTexts = arrNewTexts.Select( s => s.Trim() ).Where( s => s.Length > 0 ).ToList();

            // The last head segment is the one being chosen, and its index is its slot in
            // m_collCurrentChosenProviders.
            int nCurrentCompositeIndex = listNewTexts.Count - 1;
            // Without a published provider list none of this runs, and the method falls through to
            // the branches below.
            if ( 0 < listNewTexts.Count && null != m_collAllProvidersIncludingSeparators )
            {
                // bUseSelectedProvider lets the provider picked in the list win over text
                // matching.
                ResourceListProvider provider = GetProviderFromString( listNewTexts.Last(), bUseSelectedProvider );
                if ( null != provider )
                {
                    // The typed fragment is replaced by the canonical abbreviation, or by the
                    // title when there is none.
                    listNewTexts[nCurrentCompositeIndex] = provider.AbbreviatedTitle ?? provider.Title;
                    if ( nCurrentCompositeIndex < m_collCurrentChosenProviders.Count )
                    {
                        // Inserting pushes whatever held this slot one place right; the tail loop
                        // below removes it if it no longer matches.
                        m_collCurrentChosenProviders.Insert( nCurrentCompositeIndex, provider );
                    }
                    else
                    {
                        m_collCurrentChosenProviders.Add( provider );
                    }
                    ++nCurrentCompositeIndex;
                }
                else
                {
                    // An unmatched segment is blanked so it drops out of the rebuilt text.
                    listNewTexts[nCurrentCompositeIndex] = "";
                    if ( nCurrentCompositeIndex < m_collCurrentChosenProviders.Count )
                    {
                        m_collCurrentChosenProviders.RemoveAt( nCurrentCompositeIndex );
                    }
                }

                // E.g. the segments ["ESV"] become "ESV, ", so the caret lands at 5, after the
                // separator.
                foreach ( string strItem in listNewTexts.Where( s => !string.IsNullOrEmpty( s ) ) )
                {
                    end = end + strItem + ", ";
                }
                nCaretIndex = end.Length;

                string[] arrEnd = strTempEnd.Split( new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries );
                foreach ( string strItem in arrEnd.Select( s => s.Trim() ).Where( s => !string.IsNullOrEmpty( s ) ) )
                {
                    // Drops chosen entries at this slot that the title comparison rejects for this
                    // tail segment.
                    while ( nCurrentCompositeIndex < m_collCurrentChosenProviders.Count && ( ( null != m_collCurrentChosenProviders[nCurrentCompositeIndex].AbbreviatedTitle && m_collCurrentChosenProviders[nCurrentCompositeIndex].AbbreviatedTitle != strItem ) || m_collCurrentChosenProviders[nCurrentCompositeIndex].Title != strItem ) )
                    {
                        m_collCurrentChosenProviders.RemoveAt( nCurrentCompositeIndex );
                    }

                    // When no entry is left for the slot, the segment is resolved afresh; unknown
                    // segments, and providers already chosen, vanish from the text.
                    if ( nCurrentCompositeIndex >= m_collCurrentChosenProviders.Count )
                    {
                        ResourceListProvider providerEnd = GetProviderFromString( strItem, false );
                        if ( null != providerEnd && !m_collCurrentChosenProviders.Contains( providerEnd ) )
                        {
                            m_collCurrentChosenProviders.Add( providerEnd );

                            end = end + ( providerEnd.AbbreviatedTitle ?? providerEnd.Title );
                            end += ", ";
                        }
                    }
                    else
                    {
                        end = end + strItem + ", ";
                    }
                    ++nCurrentCompositeIndex;
                }
                // Cuts chosen providers beyond the last slot used, so the list ends where the text
                // does.
                if ( nCurrentCompositeIndex < m_collCurrentChosenProviders.Count )
                {
                    m_collCurrentChosenProviders.RemoveRange( nCurrentCompositeIndex, m_collCurrentChosenProviders.Count - nCurrentCompositeIndex );
                }
                // With bEndComma "ESV, " becomes "ESV," because Trim removes only the space;
                // without it the result is "ESV".
                end = ( !bEndComma ) ? end.TrimEnd( new char[] { ',', ' ' } ) : end.Trim();
                // Both this return and the final one give the end of the rebuilt head, whether or
                // not Text changed.
                if ( SetPropertyField( TextProperty, end, ref m_strText ) )
                {
                    return nCaretIndex;
                }
            }
            else if ( m_strText == String.Empty && bAllowEmptyString != false )
            {
                // An empty text with empty allowed clears the chosen providers and returns caret
                // 0.
                m_collCurrentChosenProviders.Clear();
            }
            else if ( 0 == listNewTexts.Count )
            {
                // Text made only of commas or spaces reverts to the committed provider's title,
                // and the caret moves to its end.
                m_strText = GetTitleFromProvider( ResourceProvider );
                RaisePropertyChanged( TextProperty );
                nCaretIndex = m_strText.Length;
            }
            return nCaretIndex;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Single providers show their abbreviation and every other kind shows its Title; a null
        /// provider yields an empty string.
        /// </summary>
        private static string GetTitleFromProvider( ResourceListProvider provider )
        {
            var result = "";
            if ( null != provider )
            {
                var bibleProvider = provider as ResourceListSingleProvider;
                if ( null != bibleProvider )
                {
                    result = bibleProvider.AbbreviatedTitle;
                }
                else
                {
                    result = provider.Title;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the trimmed segment under the caret. E.g. "ESV, NI, KJV" with caret 7: the last
        /// comma is at 7, so the middle case applies; the previous comma at 3 gives start 4, the
        /// next comma is at 7, and the result is "NI". With the caret in the last segment,
        /// everything after the last comma is used.
        /// </summary>
        private string DetermineSpinWheelText()
        {
            string strText = "";

            if ( !string.IsNullOrEmpty( m_strText ) )
            {
                int nPrevComma = m_strText.LastIndexOf( ',' );
                if ( m_nCaretIndex < ( nPrevComma + 1 ) )
                {
                    //Then we are basically inserting a comma somewhere in the middle of the text
                    int nLastComma = ( 0 < m_nCaretIndex ) ? m_strText.LastIndexOf( ',', m_nCaretIndex - 1, m_nCaretIndex - 1 ) + 1 : 0;
                    int nNextComma = m_strText.IndexOf( ',', m_nCaretIndex );
                    strText = ( ( nNextComma - nLastComma ) > 0 ) ? m_strText.Substring( nLastComma, nNextComma - nLastComma ).Trim() : "";
                }
                else
                {
                    strText = m_strText.Substring( m_strText.LastIndexOf( ',' ) + 1 );
                }
            }

            if ( 0 < strText.Length )
            {
                strText = strText.Trim();
            }
            return strText;
        }

        /// <summary>
        /// The caret is taken as the first position where old and new text differ. E.g. "ESV, NIV"
        /// to "ESV, NXIV" gives 6; if either text is empty it is 0.
        /// </summary>
        private void FindCaretIndex( string strOldText, string strNewText )
        {
            int nCaretIndex = 0;

            if ( !String.IsNullOrEmpty( strOldText ) && !String.IsNullOrEmpty( strNewText ) )
            {
                for ( ; nCaretIndex < strOldText.Length && nCaretIndex < strNewText.Length && strOldText[nCaretIndex] == strNewText[nCaretIndex]; ++nCaretIndex ) { }
            }

            m_nCaretIndex = nCaretIndex;
        }

        /// <summary>
        /// Figures out which "providers" are possible reults for the returned resources based on a specified
        /// collection of "DataTypes" that can possibly be stored. Then the providers are given back to the UI
        /// </summary>
        private void GetVersifiedInfo()
        {
            // The iterator below is driven as async work, and its token is kept so Dispose can
            // cancel it.
            DispatcherAsyncWorker.Start( m_asyncWorkGroup, GetVersifiedInfo( this ), ref m_tokenGetVersifiedInfo );
        }
        /// <summary>
        /// Each yield hands control to the worker: SwitchToThreadPool moves off the dispatcher,
        /// AllowCancel marks points where cancelling may stop the job, and SwitchToSyncContext
        /// returns to the dispatcher before model state is written.
        /// </summary>
        private static IEnumerable<AsyncAction> GetVersifiedInfo( ResourcePickerViewModel model )
        {
            AsyncAction action;

            // Set before the first yield, on the calling thread, so Text changes and DoParsing
            // hold off from this point.
            model.m_bIsWorking = true;

            // The using keeps the busy flag set for the whole job and releases it when the
            // iterator completes or is disposed.
            using ( var scopeIsWorking = model.SetIsWorking() )
            {
                // Read into locals on the dispatcher thread before the switch to the thread pool.
                var dtsLocal = model.m_listDataTypes;
                var vrmLocal = model.m_versifiedResourceManager;
                var ctrl = model.m_libraryCatalog;

                Dictionary<string, List<string>> listCombinedResources = new Dictionary<string, List<string>>();

                action = AsyncActions.SwitchToThreadPool;
                yield return action;

                ReadOnlyCollection<DataType> listDataTypes;
                {
                    // With zero or several data types, each group whose first type equals, or is
                    // convertible from, a requested type is kept and flattened; zero types
                    // therefore yield nothing.
                    if ( dtsLocal.Count != 1 )
                    {
                        listDataTypes = vrmLocal.GetDataTypeGroups()
                                    .Where( x => dtsLocal.Any( dt => dt == x[0] || dt.CanConvertReferencesTo( x[0] ) ) )
                                    .SelectMany( x => x ).ToList().AsReadOnly();
                    }
                    else
                    {
                        listDataTypes = vrmLocal.GetDataTypeGroup( dtsLocal[0] );
                    }
                }

                // With no applicable types the job ends here and leaves the previously published
                // list in place.
                if ( listDataTypes.Count == 0 )
                {
                    yield break;
                }

                action = AsyncActions.AllowCancel;
                yield return action;

                ReadOnlyCollection<VersifiedResourceInfo> collResources = vrmLocal.GetVersifiedResources( listDataTypes, AsyncWorkItem.Current );

                action = AsyncActions.AllowCancel;
                yield return action;

                ReadOnlyCollection<ResourceCollectionInfo> collCollections = vrmLocal.GetCollections( listDataTypes, AsyncWorkItem.Current );

                action = AsyncActions.AllowCancel;
                yield return action;

                // The order is: top separator and top provider, then collections, then fragment
                // groups, then single resources, each later block with its own separator.
                List<ResourceListProvider> listsApplicable = new List<ResourceListProvider>();
                //Insert the top provider first
                if ( null != model.m_collDefaultProviders )
                {
                    ResourceListProvider provider = model.m_collDefaultProviders.FirstOrDefault( rlp => rlp is ResourceListTopProvider );
                    if ( null != provider )
                    {
                        listsApplicable.Add( ResourceListProviderUtility.TopBiblesSeparator );
                        listsApplicable.Add( provider );
                    }
                }
                ResourceListProviderUtility.AppendCollections( listsApplicable, collCollections, ctrl );

                List<TemporaryResourceListProvider> listTemporaryProviders = new List<TemporaryResourceListProvider>();
                foreach ( var resInfo in collResources )
                {
                    // Asks for the fields ResourceListSingleProvider needs plus the abbreviation
                    // and id used below.
                    var info = ctrl.GetResourceInfo( resInfo.ResourceId, ResourceListSingleProvider.RequiredFields.Union( new[] { ResourceField.TranslationAbbreviation, ResourceField.ResourceId } ) );
                    if ( info.HasValue )
                    {
                        //Check for this trait. If it exists, add the Resource into listCombinedResources.
                        if ( info.Value.Traits.Any( str => str.StartsWith( "fragment-group" ) ) )
                        {
                            // Only the first fragment-group trait counts; resources sharing its
                            // title are merged into one group provider.
                            string strFirstFragmentGroup = info.Value.Traits.First( str => str.StartsWith( "fragment-group" ) );
                            var strFragGroupTitle = OurResourcesUtility.GetTitleFromTrait( "ResourceTrait-" + strFirstFragmentGroup );
                            List<string> listResourceIds;
                            if ( listCombinedResources.TryGetValue( strFragGroupTitle, out listResourceIds ) )
                            {
                                listResourceIds.Add( info.Value.ResourceId );
                            }
                            else
                            {
                                listCombinedResources.Add( strFragGroupTitle, new List<string> { info.Value.ResourceId } );
                            }
                        }
                        else
                        {
                            // Other resources become single providers, carrying the catalog's sort
                            // key for ordering below.
                            listTemporaryProviders.Add( new TemporaryResourceListProvider() { Provider = new ResourceListSingleProvider( info.Value, resInfo.Abbreviation ), SortKey = info.Value.TitleSortKey } );
                        }
                    }
                }

                // Group providers are ordered by title.
                var lst = listCombinedResources.Select( kvp => (ResourceListProvider)new ResourceListGroupProvider( ctrl, kvp.Key, kvp.Value ) ).OrderBy( rlp => rlp.Title ).ToList();

                if ( 0 < lst.Count )
                {
                    listsApplicable.Add( ResourceListProviderUtility.FragmentsSeparator );
                    listsApplicable.AddRange( lst );
                }
                if ( 0 < listTemporaryProviders.Count )
                {
                    listsApplicable.Add( ResourceListProviderUtility.AllVersifiedResourcesSeparator );
                    // Single providers are ordered by their byte-array sort keys.
                    listsApplicable.AddRange( listTemporaryProviders.OrderBy( rlp => rlp.SortKey, ArrayUtility.CreateComparer<byte>() ).Select( rlp => rlp.Provider ) );
                }
                action = AsyncActions.SwitchToSyncContext;
                yield return action;

                // Defaults given by the window are kept; only when there are none does the full
                // list serve as defaults.
                if ( null == model.m_collDefaultProviders )
                {
                    model.m_collDefaultProviders = listsApplicable.AsReadOnly();
                }
                model.m_collAllProvidersIncludingSeparators = listsApplicable.AsReadOnly();

                model.RaisePropertyChanged( AllowPopupOpenProperty );

                // Cleared before the calls below, so SetListTitles may close an empty popup and
                // later Text edits schedule runs again.
                model.m_bIsWorking = false;
                if ( !string.IsNullOrEmpty( model.Text ) )
                {
                    // Text typed while the build ran is matched now, and a chosen-provider update
                    // deferred by SetResourceProvider is carried out.
                    model.RunSpinWheel();
                    model.SetListTitles();

                    if ( model.m_bUpdateCurrentChosenProviders )
                    {
                        model.UpdateCurrentChosenProviders();
                    }
                }
                else
                {
                    // With no text the spin wheel closes and the defaults are listed.
                    model.UseSpinWheel = false;
                }
            }
        }

        /// <summary>
        /// Used to get retreive a ResourceList Provider associated with given text. Can return null.
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
        private ResourceListProvider GetProviderFromString( string strText, bool bUseSelectedProvider )
        {
            // A null text finds nothing, and so does an empty one unless the selected provider is
            // to be used.
            if ( null == strText || ( strText == string.Empty && !bUseSelectedProvider ) ) { return null; }

            ResourceListProvider provider;
            // Text matching is used when nothing is selected, when a spin-wheel run is pending
            // (the selection may be stale), or when the selection is not requested and the text
            // differs from its abbreviation. The first exact case-insensitive title or
            // abbreviation match wins, then the first prefix match, in list order.
            if ( null == SelectedResourceProvider || m_callerRunSpinWheel.IsPending || ( !bUseSelectedProvider && !strText.Equals( SelectedResourceProvider.AbbreviatedTitle, StringComparison.InvariantCultureIgnoreCase ) ) )
            {
                provider
                    = GetSelectableProviders()
                        .FirstOrDefault(
                            p =>
                                ( null != p.AbbreviatedTitle &&
                                  strText.Equals( p.AbbreviatedTitle, StringComparison.InvariantCultureIgnoreCase ) ) ||
                                strText.Equals( p.Title, StringComparison.InvariantCultureIgnoreCase ) ) ??
                    GetSelectableProviders()
                        .FirstOrDefault( p => ( null != p.AbbreviatedTitle && p.AbbreviatedTitle.StartsWith( strText, StringComparison.InvariantCultureIgnoreCase ) ) || p.Title.StartsWith( strText, StringComparison.InvariantCultureIgnoreCase ) );
            }
            else
            {
                provider = SelectedResourceProvider;
            }

            if ( null == provider && null != SelectedResourceProvider )
            {
                // Fallback: a group provider whose own group provider has the selected provider's
                // title.
                provider =
                    GetSelectableProviders()
                        .Where( p => p is ResourceListGroupProvider )
                        .FirstOrDefault( p => ( (ResourceListGroupProvider)p ).GroupProvider.Title == SelectedResourceProvider.Title );
            }
            return provider;
        }

        private void RunSpinWheel()
        {
            //If a valid resource-provider is selected, we don't want to show the spin-wheel
            string strSpinwheelText = DetermineSpinWheelText();
            // No segment under the caret, or no list yet. E.g. "ESV, " with the caret at the end
            // gives an empty segment but non-empty text, so every provider, separators included,
            // is offered.
            if ( 0 == strSpinwheelText.Length || null == m_collAllProvidersIncludingSeparators )
            {
                if ( 0 == strSpinwheelText.Length && !String.IsNullOrEmpty( m_strText ) && 0 < m_strText.Trim().Length )
                {
                    m_collSpinWheelTitles = null != m_collAllProvidersIncludingSeparators ? new List<ResourceListProvider>( m_collAllProvidersIncludingSeparators ) : new List<ResourceListProvider>();
                    UseSpinWheel = true;
                }
                else
                {
                    UseSpinWheel = false;
                }
                return;
            }

            //First, clear the spin wheel titles
            m_collSpinWheelTitles = new List<ResourceListProvider>();

            //Determine which providers match the given spin wheel text
            List<ResourceListProvider> collPotentialTitles = GetSelectableProviders()
                .Where( provider => DoesProviderContainMatch( provider, strSpinwheelText )
                || ( provider is ResourceListGroupProvider && ( (ResourceListGroupProvider)provider ).GroupMembers
                .Any( p => DoesProviderContainMatch( p, strSpinwheelText ) ) ) )
                .ToList();

            //Sort the providers based on how soon the the substring starts inside the title
            collPotentialTitles.Sort(
                    ( provider1, provider2 ) =>
                    {
                        // The rank is the title position of the match, or 0 when the abbreviation
                        // is a prefix; e.g. for "king", "King James Version" ranks 0 and sorts
                        // ahead of "New King James Version" at 4.
                        int index1Title = provider1.Title.IndexOf( strSpinwheelText, StringComparison.InvariantCultureIgnoreCase );
                        int index1Short = ( null != provider1.AbbreviatedTitle && provider1.AbbreviatedTitle.StartsWith( strSpinwheelText, StringComparison.InvariantCultureIgnoreCase ) ) ? 0 : -1;
                        int index1 = ( index1Title >= 0 && ( index1Title < index1Short || index1Short < 0 ) ) ? index1Title : index1Short;

                        int index2Title = provider2.Title.IndexOf( strSpinwheelText, StringComparison.InvariantCultureIgnoreCase );
                        int index2Short = ( null != provider2.AbbreviatedTitle && provider2.AbbreviatedTitle.StartsWith( strSpinwheelText, StringComparison.InvariantCultureIgnoreCase ) ) ? 0 : -1;
                        int index2 = ( index2Title >= 0 && ( index2Title < index2Short || index2Short < 0 ) ) ? index2Title : index2Short;

                        // On equal rank an exact abbreviation match comes first; otherwise the
                        // shorter title wins.
                        if ( index1 == index2 && !provider1.Equals( provider2 ) )
                        {
                            bool bTitle1ShortMatch = ( null != provider1.AbbreviatedTitle && provider1.AbbreviatedTitle.Equals( strSpinwheelText, StringComparison.InvariantCultureIgnoreCase ) );
                            bool bTitle2ShortMatch = ( null != provider2.AbbreviatedTitle && provider2.AbbreviatedTitle.Equals( strSpinwheelText, StringComparison.InvariantCultureIgnoreCase ) );

                            if ( bTitle1ShortMatch == bTitle2ShortMatch )
                            {
                                return provider1.Title.Length.CompareTo( provider2.Title.Length );
                            }
                            return bTitle1ShortMatch ? -1 : 1;
                        }
                        return index1.CompareTo( index2 );
                    } );

            //If our title list has one entry and that entry is non-existent in the text box, then we'll automatically choose that text. This way
            //we can free the popup window and speed up the searching process.
            if ( 1 == collPotentialTitles.Count && IsPopupOpen )
            {
                if ( collPotentialTitles[0].Title.Equals( strSpinwheelText, StringComparison.InvariantCultureIgnoreCase ) ||
                    ( null != collPotentialTitles[0].AbbreviatedTitle && collPotentialTitles[0].AbbreviatedTitle.Equals( strSpinwheelText, StringComparison.InvariantCultureIgnoreCase ) ) )
                {
                    m_collSpinWheelTitles = new List<ResourceListProvider>();
                    ResetCaretIndex = true;
                    m_selectedProvider = collPotentialTitles[0];
                    SetTextOnChooseResource( m_strText, m_nCaretIndex, false, true, false );
                    ResetCaretIndex = false;                     //after the caret is set in this file we can reset the value of ResetCaretIndex
                    IsPopupOpen = false;
                    return;
                }
            }

            // Otherwise the ranked matches are shown; the UseSpinWheel setter can still force it
            // off when the text equals the committed title.
            m_collSpinWheelTitles = collPotentialTitles;
            UseSpinWheel = true;
        }

        private static bool DoesProviderContainMatch( ResourceListProvider provider, string str )
        {
            // Titles match anywhere but abbreviations only as a prefix, e.g. abbreviation "ESV"
            // matches "ES" but not "SV".
            return provider.Title.IndexOf( str, StringComparison.InvariantCultureIgnoreCase ) >= 0 ||
                ( null != provider.AbbreviatedTitle && provider.AbbreviatedTitle.StartsWith( str, StringComparison.InvariantCultureIgnoreCase ) );
        }

        private void SetListTitles()
        {
            // Spin wheel with matches: list them and preselect the best one.
            if ( UseSpinWheel && 0 < m_collSpinWheelTitles.Count )
            {
                InitialSelectedResourceListProvider = m_collSpinWheelTitles[0];
                ListTitles = m_collSpinWheelTitles.AsReadOnly();
            }
            else if ( UseSpinWheel )
            {
                InitialSelectedResourceListProvider = null;
                ListTitles = null;
            }
            else if ( ListTitles != m_collDefaultProviders )
            {
                InitialSelectedResourceListProvider = null;
                ListTitles = m_collDefaultProviders;
            }

            // The popup is closed only outside a build, so a list that is briefly empty during a
            // build does not close it.
            if ( !m_bIsWorking )
            {
                if ( ListTitles == null || ListTitles.Count == 0 )
                {
                    IsPopupOpen = false;
                }
            }

            // Both are raised here because the ListTitles setter and the direct field writes raise
            // neither.
            RaisePropertyChanged( ListTitlesProperty, UseSpinWheelProperty );
        }

        /// <summary>
        /// This function indirectly assumes that the Text property has been changed before getting called. 
        /// This assumption should be valid because the only way to call this function is through the window when 
        /// a new string is set using the SetTextOnChooseResource function.
        /// </summary>
        private void UpdateCurrentChosenProviders()
        {
            // Needs the published list; otherwise the flag asks the build's completion to retry.
            m_bUpdateCurrentChosenProviders = ( null == m_collAllProvidersIncludingSeparators );
            if ( m_bUpdateCurrentChosenProviders ) { return; }

            // Rebuilt from scratch; unmatched segments are skipped, so the list can be shorter
            // than the segments, and nothing stops one provider appearing twice.
            m_collCurrentChosenProviders.Clear();

            string[] arrCurrentTexts = m_strText.Split( new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries );
            List<string> listCurrentTexts = arrCurrentTexts.Select( s => s.Trim() ).Where( s => s.Length > 0 ).ToList();

            if ( 0 < listCurrentTexts.Count )
            {
                ResourceListProvider provider;
                foreach ( string strText in listCurrentTexts )
                {
                    //GetProviderFromString safegaurds against providers being null
                    provider = GetProviderFromString( strText, false );
                    if ( null != provider )
                    {
                        m_collCurrentChosenProviders.Add( provider );
                    }
                }
            }
        }

        private IEnumerable<ResourceListProvider> GetSelectableProviders()
        {
            // Separators are shown in the popup but never matched or chosen.
            return m_collAllProvidersIncludingSeparators.Where( x => !x.IsSeparator );
        }

        #endregion

        #region Members

        /// <summary>
        /// Busy flag that backs IsProvidersWorking; SetIsWorking hands out its scopes.
        /// </summary>
        private readonly Sytato.Utility.Windows.Threading.SharedBoolean m_sbIsProvidersWorking;

        private readonly LibraryCatalog m_libraryCatalog;
        private readonly VersifiedResourceManager m_versifiedResourceManager;
        private readonly AsyncWorkGroup m_asyncWorkGroup;

        /// <summary>
        /// Delays RunSpinWheel after typing; Dispose cancels it.
        /// </summary>
        private readonly DispatcherCaller m_callerRunSpinWheel;
        private readonly List<ResourceListProvider> m_collCurrentChosenProviders;

        /// <summary>
        /// Token of the provider build in progress, cancelled by Dispose.
        /// </summary>
        private AsyncWorkToken m_tokenGetVersifiedInfo;

        //Used to decide when to do some extra calculations when parsing the code
        private bool m_bUseSpinWheel;

        private bool m_bIsPopupOpen;
        /// <summary>
        /// True from the start of a provider build until its results are published.
        /// </summary>
        private bool m_bIsWorking;
        /// <summary>
        /// Set when matching the chosen providers had to wait for the provider list.
        /// </summary>
        private bool m_bUpdateCurrentChosenProviders;

        private int m_nCaretIndex;                  //Used for automatically setting the cursor in the spot when a provider is chosen
        private string m_strText;                   //Initial TranslationAbbreviation string

        /// <summary>
        /// DataTypes used to grab list of Versified Books from Library Catalog
        /// </summary>
        private ReadOnlyCollection<DataType> m_listDataTypes;

        /// <summary>
        /// Modeled after the CalculationMethodTreeViewModel
        /// </summary>
        private ResourceListProvider m_resourceProvider;

        /// <summary>
        /// This Provider is used to store the currently SelectedResourceProvider from the ListBox.
        /// The reason is that when it comes down to parsing the string in the text box we may already have an Provider from the Spinwheel and therefore
        /// no need to look into matching a provider with a partially updated string. It's best to use the most recently updated provider.
        /// </summary>
        private ResourceListProvider m_selectedProvider;

        /// <summary>
        /// Best-ranked spin-wheel match, or null.
        /// </summary>
        private ResourceListProvider m_InitialSelectedResourceListProvider;

        //The ListTitles that need to be displayed when the Spinwheel is open.
        private List<ResourceListProvider> m_collSpinWheelTitles;

        //The ListTitles that should be displayed when the spinwheel is closed and the popup is open
        private ReadOnlyCollection<ResourceListProvider> m_collDefaultProviders;	//our version of the symbolic shortcuts (as provided by the class initializer).

        //The ListTitles that will be bound to the list
        private ReadOnlyCollection<ResourceListProvider> m_collListTitles;

        //The ListTitles that are applicable based on the given datatypes
        private ReadOnlyCollection<ResourceListProvider> m_collAllProvidersIncludingSeparators;

        /// <summary>
        /// Pairs a single provider with its catalog sort key until the singles are ordered.
        /// </summary>
        private struct TemporaryResourceListProvider
        {
            public ResourceListProvider Provider;
            public byte[] SortKey;
        }
        #endregion

        #region Property name members/statics

        /// <summary>
        /// Property name strings used for change notifications, taken from property expressions
        /// rather than written as literals.
        /// </summary>
        public static readonly string AllowPopupOpenProperty = ExpressionUtility.GetPropertyName<ResourcePickerViewModel, bool>( x => x.AllowPopupOpen );
        public static readonly string IsPopupOpenProperty = ExpressionUtility.GetPropertyName<ResourcePickerViewModel, bool>( m => m.IsPopupOpen );
        public static readonly string InitialSelectedResourceListProviderProperty = ExpressionUtility.GetPropertyName<ResourcePickerViewModel, ResourceListProvider>( m => m.InitialSelectedResourceListProvider );
        public static readonly string IsProvidersWorkingProperty = ExpressionUtility.GetPropertyName<ResourcePickerViewModel, bool>( m => m.IsProvidersWorking );
        public static readonly string ListTitlesProperty = ExpressionUtility.GetPropertyName<ResourcePickerViewModel, ReadOnlyCollection<ResourceListProvider>>( m => m.ListTitles );
        public static readonly string ResourceProviderProperty = ExpressionUtility.GetPropertyName<ResourcePickerViewModel, ResourceListProvider>( m => m.ResourceProvider );
        public static readonly string TextProperty = ExpressionUtility.GetPropertyName<ResourcePickerViewModel, string>( m => m.Text );
        public static readonly string UseSpinWheelProperty = ExpressionUtility.GetPropertyName<ResourcePickerViewModel, bool>( m => m.UseSpinWheel );

        #endregion
    }
}
