/*
 * Immutable record of one action on a case: the case summary, an email, a verb string and a date.
 */
using System;

namespace Lorvinix.Fogbugz
{
    public sealed class FogbugzCaseEvent
    {
        /// <summary>
        /// Arguments are stored as given, and none are checked for null.
        /// </summary>
        public FogbugzCaseEvent(FogbugzCaseSummary fogbugzCase, string email, string verb, DateTime date)
        {
            Case = fogbugzCase;
            Email = email;
            Verb = verb;
            Date = date;
        }

        public FogbugzCaseSummary Case { get; private set; }
        public DateTime Date { get; private set; }
        public string Email { get; private set; }
        public string Verb { get; private set; }
    }
}
