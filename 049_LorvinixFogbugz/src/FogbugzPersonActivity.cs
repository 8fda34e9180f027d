/*
 * Immutable activity summary for one person: counts of cases opened, closed and resolved, plus a
 * list of project names and the case intervals.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Lorvinix.Fogbugz;

namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzPersonActivity
	{
		public FogbugzPersonActivity(FogbugzPerson person, int casesOpened, int casesClosed, int casesResolved, IEnumerable<string> projects, IEnumerable<FogbugzCaseInterval> intervals)
		{
			Person = person;
			CasesOpened = casesOpened;
			CasesClosed = casesClosed;
			CasesResolved = casesResolved;
			// Both sequences are turned into ReadOnlyCollection instances via
			// ToReadOnlyCollection, so callers reach them through properties that have no Add or
			// Remove.
			Intervals = intervals.ToReadOnlyCollection();
			Projects = projects.ToReadOnlyCollection();
		}

		public FogbugzPerson Person { get; private set; }
		public int CasesOpened { get; private set; }
		public int CasesClosed { get; private set; }
		public int CasesResolved { get; private set; }
		public ReadOnlyCollection<FogbugzCaseInterval> Intervals { get; private set; }
		public ReadOnlyCollection<string> Projects { get; private set; }
	}
}
