using System;
using System.Globalization;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Windows;


namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
    /// <summary>
    /// A ViewModel that allows the user to select from a list of ResourceListProviders. The list may be
    /// filtered.
    /// </summary>
    [ObjectiveCVisible]
    public abstract class FilteredResourceListProviderSelectorViewModel :
        ResourceListProviderSelectorViewModel
    {
        #region Construction

        /// <summary>
        /// Initialize a new instance of the FilteredResourceListProviderSelectorViewModel class.
        /// </summary>
        protected FilteredResourceListProviderSelectorViewModel()
        {
            // Edits to the filter text are reported through Updated rather than at once, so the
            // view re-filters when the filter fires.
            m_filter = new UserTitleFilter();
            m_filter.Updated += Filter_Updated;
        }

        #endregion


        #region Collection Items

        /// <summary>
        /// Get the initially selected item.
        /// </summary>
        public abstract ResourceListProvider InitialSelectedItem { get; }

        public virtual bool UpDownKeySelectorAllowWrap
        {
            get
            {
                // By default the up and down keys stop at the ends of the list.
                return false;
            }
        }

        #endregion


        #region Filtering

        /// <summary>
        /// Gets or sets the filter text.
        /// </summary>
        public string FilterText
        {
            get
            {
                VerifyAccess();
                return m_filter.Text;
            }

            set
            {
                VerifyAccess();

                // Setting the same text again changes nothing and raises no notification.
                if(m_filter.Text != value)
                {
                    m_filter.Text = value;
                    RaisePropertyChanged(FilterTextProperty);
                }
            }
        }

        /// <summary>
        /// Gets the filter function.
        /// </summary>
        /// <remarks>
        /// The function returns whether a provider matches the filter text, and sets the provider's Rank
        /// for use in sorting.
        /// </remarks>
        public Func<ResourceListProvider, bool> Filter
        {
            get
            {
                VerifyAccess(); 
                return FilterProvider;
            }
        }
        private readonly UserTitleFilter m_filter;

        /// <summary>
        /// A pending filter update is applied on deactivation so the last typed text takes effect.
        /// </summary>
        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            m_filter.UpdateNowIfPending();
        }

        private void Filter_Updated(object sender, EventArgs e)
        {
            // Raising a change for Filter makes bound views apply the filter function again, even
            // though it returns the same method.
            RaisePropertyChanged(FilterProperty);
        }

        private bool FilterProvider(ResourceListProvider provider)
        {
            // Despite its name this holds the raw text; it is normalized only for the match, and
            // the rank compares titles against the raw text.
            string strNormalizedFilterText = m_filter.Text;
            bool fMatched = provider.MatchesFilter(UserTitleUtility.NormalizeTitle(strNormalizedFilterText));

            // Reset the rank in case an old value should still be left in the object.
            provider.Rank = null;

            // Assign rank
            if(fMatched && !string.IsNullOrEmpty(strNormalizedFilterText) && provider is ResourceListSingleProvider)
            {
                // The tiers keep an exact abbreviation above any partial abbreviation match, and
                // both above title matches. A partial match on a 12-character abbreviation gives
                // 3000 - 12 = 2988. A title longer than 1000 characters gives a negative rank.
                int nRank = 0;

                CompareInfo compareInfo = Culture.Current.FormatCultureInfo.CompareInfo;
                if (!string.IsNullOrEmpty(provider.AbbreviatedTitle) &&
                    compareInfo.Compare(provider.AbbreviatedTitle, strNormalizedFilterText, CompareOptions.IgnoreCase) == 0)
                {
                    // 1) An exact match to the abbreviated title
                    nRank += 4000;
                }
                else if (!string.IsNullOrEmpty(provider.AbbreviatedTitle) &&
                    compareInfo.IndexOf(provider.AbbreviatedTitle, strNormalizedFilterText, CompareOptions.IgnoreCase) >= 0)
                {
                    // 2) A match in the abbreviated title, prefering shorter strings
                    nRank += 3000 - provider.AbbreviatedTitle.Length;
                }
                else if (!string.IsNullOrEmpty(provider.Title) &&
                    compareInfo.Compare(provider.Title, strNormalizedFilterText, CompareOptions.IgnoreCase) == 0)
                {
                    // 3) An exact match to the regular title
                    nRank += 2000;
                }
                else if (!string.IsNullOrEmpty(provider.Title) &&
                    compareInfo.IndexOf(provider.Title, strNormalizedFilterText, CompareOptions.IgnoreCase) >= 0)
                {
                    // 4) A match in the regular title, prefering shorter strings
                    nRank += 1000 - provider.Title.Length;
                }

                // Save the rank
                provider.Rank = nRank;
            }
                
            return fMatched;
        }

        #endregion


        public static readonly string InitialSelectedItemProperty;

        public static readonly string FilterTextProperty;
        public static readonly string FilterProperty;


        static FilteredResourceListProviderSelectorViewModel()
        {
            // These names are resolved once, when the type is first used, for change
            // notifications.
            InitialSelectedItemProperty = ExpressionUtility.GetPropertyName((FilteredResourceListProviderSelectorViewModel x) => x.InitialSelectedItem);
            FilterTextProperty = ExpressionUtility.GetPropertyName((FilteredResourceListProviderSelectorViewModel x) => x.FilterText);
            FilterProperty = ExpressionUtility.GetPropertyName((FilteredResourceListProviderSelectorViewModel x) => x.Filter);
        }
    }
}
