/*
 * Describes a label attribute and the fixed set of strings its Type may hold. Equivalence compares
 * every field. Strings use ordinal ==, and Values is compared element by element in order, so a
 * reordered list counts as different.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Labels.V1
{
    /// <summary>
    /// One attribute of a label: its name, its type (a <see cref="LabelAttributeType"/> value), its values and the
    /// values it may take (';'-separated).
    /// </summary>
    public sealed class LabelAttributeData : IHasEquivalence<LabelAttributeData>
    {
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get; set; }

        [JsonProperty("values", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> Values { get; set; }

        /// <summary>
        /// This bool has no null handling, so it is always written, false included.
        /// </summary>
        [JsonProperty("isRequired")]
        public bool IsRequired { get; set; }

        [JsonProperty("validValues", NullValueHandling = NullValueHandling.Ignore)]
        public string ValidValues { get; set; }

        /// <summary>
        /// The clone receives the same Values collection reference, not a copy.
        /// </summary>
        public LabelAttributeData Clone()
        {
            return new LabelAttributeData { Name = Name, Type = Type, Values = Values, IsRequired = IsRequired, ValidValues = ValidValues };
        }

        /// <summary>
        /// The Values check treats two nulls as equal. Null and an empty collection are not equal.
        /// For example, ["a","b"] against ["b","a"] fails SequenceEqual.
        /// </summary>
        public bool IsEquivalentTo(LabelAttributeData other)
        {
            return other != null && other.Name == Name && other.Type == Type && other.IsRequired == IsRequired && other.ValidValues == ValidValues
                && (Values == null ? other.Values == null : other.Values != null && Values.SequenceEqual(other.Values));
        }
    }

    /// <summary>
    /// The values of <see cref="LabelAttributeData.Type"/>.
    /// </summary>
    public static class LabelAttributeType
    {
        /// <summary>
        /// These are the stored spellings. Type is compared with exact case in IsEquivalentTo, so
        /// "listinstance" would not match ListInstance.
        /// </summary>
        public const string None = "none";
        public const string String = "string";
        public const string Number = "number";
        public const string Bool = "bool";
        public const string Reference = "reference";
        public const string Bible = "bible";
        public const string Concept = "concept";
        public const string Event = "event";
        public const string Lemma = "lemma";
        public const string ListInstance = "listInstance";
        public const string ListTemplate = "listTemplate";
        public const string Outline = "outline";
        public const string Person = "person";
        public const string Place = "place";
        public const string Theme = "theme";
        public const string Thing = "thing";
        public const string TimelineEvent = "timelineEvent";
        public const string Vocabulary = "vocabulary";
        public const string WordSense = "wordSense";
    }
}
