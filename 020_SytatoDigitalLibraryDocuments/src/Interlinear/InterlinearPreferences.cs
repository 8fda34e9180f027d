namespace Sytato.DigitalLibrary.Documents.Interlinear
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;

    using JetBrains.Annotations;

    using Newtonsoft.Json;

    /// <summary>
    /// Interlinear preferences.
    /// </summary>
    public sealed class InterlinearPreferences
    {
        #region Properties

        /// <summary>
        /// Gets or sets interlinear line display preferences.
        /// </summary>
        [CanBeNull]
        [JsonProperty("lines", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<InterlinearLineDisplayPreference> LineDisplayPreferences
        {
            // When null, the "lines" key is omitted, so a missing key reads back as null, not as
            // an empty collection.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the first word number in fragment last, or <c>null</c> if none.
        /// </summary>
        [CanBeNull]
        [JsonProperty("pos", NullValueHandling = NullValueHandling.Ignore)]
        public string FirstWordNumberInCurrentFragment
        {
            // This is kept as a string, not a WordNumberReference, so it has to be parsed by
            // whoever reads it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets suggestions pane visibility.
        /// The default is <c>false</c> (hidden).
        /// </summary>
        [JsonProperty("showSuggestionsPane", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool ShowSuggestionsPane
        {
            // False is omitted from the JSON, so only a shown pane writes this key.
            get;
            set;
        }

        #endregion
    }
}
