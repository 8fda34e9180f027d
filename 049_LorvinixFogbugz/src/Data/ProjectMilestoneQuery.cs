/*
 * Same shape as AnyMilestoneQuery plus an sProject string, and its dt date may be null.
 */
using System;

namespace Lorvinix.Fogbugz.Data
{
    sealed class ProjectMilestoneQuery
    {
        public int ixFixFor { get; set; }
        public string sFixFor { get; set; }
        public DateTime? dt { get; set; }
        public string sProject { get; set; }
    }
}
