/*
 * Holds one search query of a visual filter, made of a text and a style, each serialized only when
 * not null. Validate forbids empty strings, so an absent value must be null.
 * VisualFiltersUtility.LoadFromXml turns empty values into null before it builds queries.
 */
using System;
using Sytato.Utility;
using Sytato.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.VisualFilters
{
    public sealed class VisualFilterQuery :  IHasEquivalence<VisualFilterQuery>
    {
        public VisualFilterQuery()
        {
        }                             
        
        [JsonProperty("text", NullValueHandling = NullValueHandling.Ignore)]
        public string Text { get; set; }

        [JsonProperty("style", NullValueHandling = NullValueHandling.Ignore)]
        public string Style { get; set; }

        public VisualFilterQuery Clone()
        {
            return new VisualFilterQuery(this);
        }

        /// <summary>
        /// Uses string ==, which is ordinal and case-sensitive; a null other query is never
        /// equivalent.
        /// </summary>
        public bool IsEquivalentTo(VisualFilterQuery otherQuery)
        {
            return otherQuery != null
                   && otherQuery.Text == Text
                   && otherQuery.Style == Style;
        }

        public void Validate()
        {
            // The equality already implies the null test, so this rejects only the empty string:
            // "" throws, while null and " " pass.
            if (Style != null && Style == String.Empty)
            {
                throw new SyncItemException("Visual Filter Query Style must be null if empty.");
            }
            if (Text != null && Text == String.Empty)
            {
                throw new SyncItemException("Visual Filter Query Text must be null if empty.");
            }
        }

        private VisualFilterQuery(VisualFilterQuery source)
        {
            Text = source.Text;
            Style = source.Style;
        }
    }
}
