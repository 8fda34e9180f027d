using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;


namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
    /// <summary>
    /// Instances are compared by value; each subclass supplies Equals and GetHashCode.
    /// </summary>
    [ObjectiveCVisible]
    public abstract class ResourceListProvider :
        NotifyPropertyChangedImmutableBase,
        IEquatable<ResourceListProvider>
    {
        #region Title

        /// <summary>
        /// The full title to match against when the title filter is used.
        /// </summary>
        public abstract string Title { get; }


        /// <summary>
        /// An abbreviation to show instead of the Title, if the user has chosen to view abbreviations.
        /// </summary>
        public virtual string AbbreviatedTitle
        {
            get
            {
                // Null means there is no abbreviation; the filter then skips the abbreviation
                // tiers of ranking.
                return null;
            }
        }


        /// <summary>
        /// Whether to show abbreviated titles for items, if they exist.
        /// </summary>
        public virtual bool ShowAbbreviatedTitle
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// Rich Text title.
        /// </summary>
        public virtual IEnumerable<RichTextElement> RichTextTitle
        {
            get
            {
                // By default the rich title is one plain run of Title.
                yield return new RichTextRun 
                {
                    Text = Title,
                };
            }
        }

        #endregion


        #region IEquatable<ResourceListProvider> Implementation

        /// <summary>
        /// Determine if the two items are equal.
        /// </summary>
        /// <param name="other">The instance to compare.</param>
        /// <returns>Returns true if equal. False otherwise.</returns>
        public abstract bool Equals(ResourceListProvider other);


        /// <summary>
        /// Returns whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns>True when the objects are the same. Otherwise, false.</returns>
        public abstract override bool Equals(object obj);


        /// <summary>
        /// Returns the hash code for the current instance.
        /// </summary>
        /// <returns>A hash code for the current instance.</returns>
        public abstract override int GetHashCode();

        #endregion


        #region GetResourceIds

        /// <summary>
        /// Gets the sorted resource ids.
        /// </summary>
        /// <param name="state">The IWorkState object.</param>
        /// <returns>The results of the query.</returns>
        public ReadOnlyCollection<string> GetSortedResourceIds(IWorkState state)
        {
            return GetSortedResourceIdsCore(state);
        }


        /// <summary>
        /// Gets the sorted resource ids.
        /// </summary>
        /// <param name="state">The IWorkState object.</param>
        /// <returns>The results of the query.</returns>
        protected abstract ReadOnlyCollection<string> GetSortedResourceIdsCore(IWorkState state);

        #endregion


        #region UI Helpers

        /// <summary>
        /// Whether the item can't be selected, and should be highlighted as a separator.
        /// </summary>
        public virtual bool IsSeparator
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the ResourceListProvider is a ResourceListGroup.
        /// </summary>
        public virtual bool IsGroup
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the ResourceListProvider is a ResourceListGroupMember.
        /// </summary>
        public virtual bool IsGroupMember
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the group member should be visible in the list of items.
        /// </summary>
        public virtual bool ShowGroupMembers
        {
            get
            {
                return false;
            }

            // By default the setter ignores the value, so the getter always returns false.
            set
            {
            }
        }


        #region Implementation: Filtering

        /// <summary>
        /// Rank calculated on the last filtering operation. null means filtering wasn't used, or the ResourceListProvider doesn't match the filter.
        /// </summary>
        public int? Rank { get; set; }

        #endregion

        #endregion


        /// <summary>
        /// The empty key is kept for the provider's Name, which picks the kind of provider when
        /// loading.
        /// </summary>
        private const string NameKeyForSave = "";  // Reserved key for the name

        /// <summary>
        /// Saves the provider to a string.
        /// </summary>
        /// <returns>The saved parameters, including the name.</returns>
        public string Save()
        {
            ParametersDictionaryBuilder builder = new ParametersDictionaryBuilder();
            SaveCore(builder);

            // The empty key is reserved for the name
            if (builder.ContainsKey(NameKeyForSave))
            {
                // Subclass parameters must not take the reserved key, or the name would overwrite
                // them.
                throw new InvalidOperationException(string.Format("The empty string key should not be set by overrided implementations: {0}",
                    GetType()));
            }

            // A saved string without a name could not be loaded again.
            Verify.IsFalse(string.IsNullOrEmpty(Name));
            builder[NameKeyForSave] = Name;

            // Serialize the result
            return builder.ToParametersDictionary().ToString();
        }

        /// <summary>
        /// The name of the ResourceListProvider.
        /// </summary>
        public abstract string Name { get; }


        /// <summary>
        /// Determine if the resource filter matches the provider. Return true if it does.
        /// </summary>
        /// <param name="strNormalizedFilterText">The already-normalized filter text.</param>
        /// <returns>A value indicating if the provider matches the filter.</returns>
        public virtual bool MatchesFilter(string strNormalizedFilterText)
        {
            // Separators always match, so they stay visible whatever the filter text is.
            return IsSeparator || UserTitleUtility.TitleMatchesFilter(UserTitleUtility.NormalizeTitle(Title), strNormalizedFilterText);
        }

        /// <summary>
        /// Save the current state into an arguments dictionary.
        /// </summary>
        /// <param name="builder">The parameter dictionary to which state should be saved (append).</param>
        protected virtual void SaveCore(ParametersDictionaryBuilder builder)
        {
        }
    }
}
