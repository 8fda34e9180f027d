/*
 * One page of merge snapshot records with nullable Offset, Limit and Total values.
 */
using System.Collections.ObjectModel;

namespace AccountServices.Models.Users
{
    public class MergeSnapshotCollectionDto
    {
        public int? Offset { get; set; }
        public int? Limit { get; set; }
        public int? Total { get; set; }
        public ReadOnlyCollection<MergeSnapshotDto> MergeSnapshots { get; set; }
    }
}
