/*
 * Holds the style paths and field names selected for a visual filter. Each list is either null or
 * non-empty, which Validate enforces. VisualFiltersUtility.LoadFromXml follows this rule by
 * turning empty lists into null and dropping the whole selection when both lists are null.
 */
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.VisualFilters
{
    public sealed class VisualFilterSelection :  IHasEquivalence<VisualFilterSelection>
    {
        public VisualFilterSelection()
        {
        }                             
        
        [JsonProperty("styles", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> Styles { get; set; }
        
        [JsonProperty("fields", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> Fields { get; set; }

        /// <summary>
        /// A null other selection is never equivalent; both lists are compared through the AreEqual
        /// extension.
        /// </summary>
        public bool IsEquivalentTo(VisualFilterSelection otherSelection)
        {
            return otherSelection != null &&
                otherSelection.Styles.AreEqual(Styles) && 
                otherSelection.Fields.AreEqual(Fields);
        }

        public void Validate()
        {
            if (Styles != null && Styles.Count == 0)
            {
                throw new SyncItemException("Visual Filter Selection Styles must be null if empty.");
            }
            if (Fields != null && Fields.Count == 0)
            {
                throw new SyncItemException("Visual Filter Selection Fields must be null if empty.");
            }
        }

        public VisualFilterSelection Clone()
        {
            return new VisualFilterSelection(this);
        }

        /// <summary>
        /// Both collections are shared with the source, not copied.
        /// </summary>
        private VisualFilterSelection(VisualFilterSelection source)
        {
            Styles = source.Styles;
            Fields = source.Fields;
        }
    }
}
