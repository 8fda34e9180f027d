/*
 * Mutable property bag of integers, strings and dates. dtStart cannot be null, but dtEnd can, so a
 * row may have no end.
 */
using System;

namespace Lorvinix.Fogbugz.Data
{
    sealed class IntervalQuery
    {
        public int ixPerson { get; set; }
        public int ixBug { get; set; }
        public string sTitle { get; set; }
        public DateTime dtStart { get; set; }
        public DateTime? dtEnd { get; set; }
        public string sCategory { get; set; }
        public int ixCategory { get; set; }
    }
}
