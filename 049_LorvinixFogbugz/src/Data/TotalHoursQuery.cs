/*
 * Mutable holder of two non-nullable dates, dtStart and dtEnd.
 */
using System;

namespace Lorvinix.Fogbugz.Data
{
    sealed class TotalHoursQuery
    {
        public DateTime dtStart { get; set; }
        public DateTime dtEnd { get; set; }
    }
}
