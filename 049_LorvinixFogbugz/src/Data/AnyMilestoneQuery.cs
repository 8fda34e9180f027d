/*
 * Mutable property bag with an integer, a string and an optional date.
 */
using System;

namespace Lorvinix.Fogbugz.Data
{
    sealed class AnyMilestoneQuery
    {
        public int ixFixFor { get; set; }
        public string sFixFor { get; set; }
        public DateTime? dt { get; set; }
    }
}
