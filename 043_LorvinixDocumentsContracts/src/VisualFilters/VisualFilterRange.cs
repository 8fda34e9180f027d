/*
 * Holds the reference range of a visual filter: a title, a list of references and a flag for
 * user-defined ranges. Validate requires a title and forbids an empty list, so a range with no
 * references stores null. VisualFiltersUtility keeps this rule when it builds ranges by turning an
 * empty list into null.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Sytato.Utility;
using Sytato.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Lorvinix.Documents.Contracts.VisualFilters
{
    public sealed class VisualFilterRange :  IHasEquivalence<VisualFilterRange>
    {
        public VisualFilterRange()
        {
        }                             
        
        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }
        
		[JsonProperty("refs", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> References { get; set; }

		/// <summary>
		/// False equals the DefaultValue, so a range that is not user-defined leaves the field out
		/// when serialized.
		/// </summary>
		[JsonProperty("user", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[DefaultValue(false)]
        public bool IsUserDefined { get; set; }

        public VisualFilterRange Clone()
        {
            return new VisualFilterRange(this);
        }

        public bool IsEquivalentTo(VisualFilterRange otherRange)
        {
            // References go through the AreEqual extension, not a reference check, so two ranges
            // with separately built lists can still match.
            return otherRange != null &&
                otherRange.Title == Title && 
                otherRange.References.AreEqual(References) &&
                otherRange.IsUserDefined == IsUserDefined;
        }

        public void Validate()
        {
            if (Title == null)
            {
                throw new SyncItemException("Visual filter range title should not be null.");
            }

            if (References != null && References.Count == 0)
            {
                throw new SyncItemException("References should be null if empty");
            }
        }

        /// <summary>
        /// The clone shares the same References collection instance instead of copying it.
        /// </summary>
        private VisualFilterRange(VisualFilterRange source)
        {
            Title = source.Title;
            References = source.References;
            IsUserDefined = source.IsUserDefined;
        }
    }
}
