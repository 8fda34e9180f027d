namespace Sytato.DigitalLibrary.Documents.Interlinear
{
    using System.ComponentModel;

    using Sytato.DigitalLibrary.Interlinear;
    using Sytato.Utility;

    using Newtonsoft.Json;

    /// <summary>
    /// Display preference for an interlinear line.
    /// </summary>
    public sealed class InterlinearLineDisplayPreference
    {
        #region Properties

        /// <summary>
        /// Gets or sets the interlinear line name.
        /// </summary>
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name
        {
            // A null name is left out of the JSON, and reading it back yields null.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the language of the interlinear line.
        /// </summary>
        [JsonProperty("lang", NullValueHandling = NullValueHandling.Ignore)]
        public LanguageName? Language
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the interlinear line data type name.
        /// </summary>
        [JsonProperty("dt", NullValueHandling = NullValueHandling.Ignore)]
        public string DataTypeName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the data source for the interlinear line.
        /// </summary>
        [JsonProperty("ds", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(InterlinearDataSource.Document)]
        public InterlinearDataSource DataSource
        {
            // Document is the declared default, so it is not written and a missing "ds" key must
            // read back as Document.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the rank.
        /// </summary>
        [JsonProperty("rank", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(0)]
        public int Rank
        {
            // A rank of 0 is omitted from the JSON and reads back as 0.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the interlinear line is visible.
        /// </summary>
        [JsonProperty("visible", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool IsVisible
        {
            // Only visible lines write this key, so a missing "visible" key means hidden.
            get;
            set;
        }

        #endregion
    }
}
