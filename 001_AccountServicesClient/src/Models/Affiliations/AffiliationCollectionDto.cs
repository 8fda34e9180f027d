/*
 * Groups and events affiliated with one account, paged by nullable Start, Count and Total.
 * AccountId is a plain int and reads zero when absent. AffiliationKinds is a read-only dictionary
 * from int keys to string values, kept beside the two lists.
 */
using System.Collections.ObjectModel;

using AccountServices.Models.Events;
using AccountServices.Models.Groups;

namespace AccountServices.Models.Affiliations
{
    public class AffiliationCollectionDto 
    {
        public int AccountId { get; set; }

        public int? Start { get; set; }

        public int? Count { get; set; }

        public int? Total { get; set; }

        public ReadOnlyCollection<GroupDto> Groups { get; set; } 

        public ReadOnlyCollection<EventDto> Events { get; set; }
        
        public ReadOnlyDictionary<int, string> AffiliationKinds { get; set; }
    }
}
