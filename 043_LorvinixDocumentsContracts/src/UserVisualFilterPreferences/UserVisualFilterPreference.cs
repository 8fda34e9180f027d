/*
 * Holds the stored preference for one visual filter, namely whether it is enabled and a list of
 * exception strings. A false IsEnabled and a null Exceptions are left out of the JSON.
 */
using System;
using Sytato.Utility.Json.Converters;
using Sytato.Utility.Preferences;
using Newtonsoft.Json;
using Sytato.Utility.Preferences.Json;
using System.Collections.ObjectModel;

namespace Lorvinix.Documents.Contracts.UserVisualFilterPreferences
{
    public class UserVisualFilterPreference
    {
        [JsonProperty("enabled", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool IsEnabled { get; set; }

        [JsonProperty("exceptions", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<String> Exceptions { get; set; }
    }
}
