/*
 * Carries one upgrade payload: its milestone, whether it is partial, and the visual filters it
 * holds. A null Milestone and a false IsPartial are left out of the JSON.
 */
using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Lorvinix.Documents.Contracts.VisualFilters
{
    public sealed class VisualFilterUpgradeData
    {
		[JsonProperty("milestone", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public String Milestone { get; set; }
        
		[JsonProperty("partial", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool IsPartial { get; set; }

        /// <summary>
        /// Has no JsonProperty, so the serializer uses the member name VisualFilters.
        /// </summary>
        public ReadOnlyCollection<VisualFilterSyncItem> VisualFilters { get; set; }
    }
}
