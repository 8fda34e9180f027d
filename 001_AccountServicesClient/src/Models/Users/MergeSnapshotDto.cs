/*
 * Record of one user merge; its user ids are strings, and DateMerged is non-nullable.
 */
using System;

namespace AccountServices.Models.Users
{
    public class MergeSnapshotDto
    {
        public string FromUserId { get; set; }
        public string MergedByUserId { get; set; }
        public string MergeSnapshotId { get; set; }
        public string ToUserId { get; set; }
        public DateTime DateMerged { get; set; }
    }
}
